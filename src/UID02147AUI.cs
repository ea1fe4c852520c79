/*
 * Drives one web screen for ZNAPVCDM records. OnInit pulls the database name, event arguments,
 * view status and logon id from the UID02147AV view. Process opens a writeable StreamContext,
 * gives it to the UID02147AM model, then calls base.Process. The default, update, add and delete
 * handlers commit only when the model returns no exceptions, then copy the returned entity, event
 * status and stage into the view. Retrieve and user-defined handlers adopt results without
 * committing. Errors reach the view through its Exceptions list, whether returned by the model or
 * caught in Process, which rolls the transaction back.
 */
using System;
using Ixlelin.Framework.Business;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

namespace Ixlelin.UserPanel{
public class UID02147AUI: BaseAction
{	
	#region *** Constructors ***
	/// <summary>
	/// Tag passed to every ZZTrace call in this class.
	/// </summary>
	private const string ZFILE_NAME = "UID02147AC";
	private const string IXLELIN_EDITION = "MIN";
	#endregion
		
	#region *** Fields ***
	/// <summary>
	/// Kept for the life of the instance; OnRetrieve and OnUserDef set values on it before passing
	/// it to the model, so anything an earlier call stored stays unless overwritten.
	/// </summary>
	private XEventArgs 	_XEventArgs					= new XEventArgs();
	// Factories and Properties Variables
	private UID02147AM _UID02147AM				= new UID02147AM();

	private WebLookup	objWebLookup			= new WebLookup();
	private WebOption	objWebOption			= new WebOption();
	
	private WebCellsPanel	oWebWxfPanel	= new WebCellsPanel();
	
	private ZZCaptions	_Captions				= new ZZCaptions();

	private UID02147AV _UID02147AV = new UID02147AV();
	#endregion
	
	#region *** Behavior ***
	public override void OnRetrieve(string cDefined_Code)
	{
	_XEventArgs.UDEF_CODE = cDefined_Code;

			UID02147AE oUID02147AE = _UID02147AV.Entity;
			
			// LOOKUP chooses which columns the model searches for the ZZLookup text, and saves the
			// lookup text and column choice in ZZPanels under UID02147A so the ACTIVETAB branch
			// can restore them after the popup.
			if(cDefined_Code == "LOOKUP") {
				// POPUP CONTROLL
			
				if(_UID02147AV.ZZWebOption != "") {
					// The marker ZZLOOKUP_ANY_COLUMN widens the search. cAnyColumns becomes
					// ";ZNAPVCDM.APPV_CODE;ZNAPVCDM.APPV_NAME01", with each name prefixed by a
					// semicolon. The panel keeps the marker itself rather than that list.
					if(_UID02147AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN") {
							_XEventArgs.Data["LOOKUP_DATA"] = _UID02147AV.ZZLookup;
							
						
							_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02147AV.ZZWebOption;
						
						_UID02147AV.ZZPanels["UID02147A","lookup"] = _UID02147AV.ZZLookup;
						_UID02147AV.ZZPanels["UID02147A","column"] = _UID02147AV.ZZWebOption;
					} else {
						string cAnyColumns = "";

						cAnyColumns += ";ZNAPVCDM.APPV_CODE";
						cAnyColumns += ";ZNAPVCDM.APPV_NAME01";

							_XEventArgs.Data["LOOKUP_DATA"] = _UID02147AV.ZZLookup;
							_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cAnyColumns;
						
						_UID02147AV.ZZPanels["UID02147A","lookup"] = _UID02147AV.ZZLookup;
						_UID02147AV.ZZPanels["UID02147A","column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				} else {
							// With no option chosen the model searches APPV_CODE. The panel stores
							// the empty ZZWebOption, though, so a later ACTIVETAB restores an
							// empty option and this branch runs again.
							_XEventArgs.Data["LOOKUP_DATA"] = _UID02147AV.ZZLookup;
							_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "APPV_CODE";
					
					_UID02147AV.ZZPanels["UID02147A","lookup"] = _UID02147AV.ZZLookup;
					_UID02147AV.ZZPanels["UID02147A","column"] = _UID02147AV.ZZWebOption;
				}
			} else if(cDefined_Code == "PICKUP") {
				// ZZEventOpts is split into '|'-separated key=value pairs with Base64 decoding;
				// only the APPV_CODE pair is copied onto the view's entity as the retrieve key.
				Spliter oSpliter = new Spliter(_UID02147AV.ZZEventOpts);
				oSpliter.Separator = '|';
				oSpliter.Separatorb	= '=';
				oSpliter.DecodeBase64 = true;
				oSpliter.Split();
				
				oUID02147AE.APPV_CODE = oSpliter["APPV_CODE"];

			} else if(cDefined_Code == "ACTIVETAB") {
				// mengambil kembali data setelah popup
				_UID02147AV.ZZLookup			= _UID02147AV.ZZPanels["UID02147A","lookup"];
				// Restores the lookup state saved by the LOOKUP branch, plus stage and view
				// status, and takes the key from panel entry XAPPV_CODE.
				_UID02147AV.ZZWebOption			= _UID02147AV.ZZPanels["UID02147A","column"];
				_UID02147AV.ZZEventStage		= _UID02147AV.ZZPanels["UID02147A","stage"];
				oWebWxfPanel.VIEW_STATUS		= _UID02147AV.ZZPanels.getVContexts("UID02147A","view_status");
				
				
				oUID02147AE.APPV_CODE = _UID02147AV.ZZPanels["UID02147A","XAPPV_CODE"];
				
			} 

				ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");

			// Any other code, such as NEXT from OnDelete, skips the branches above and retrieves
			// with the view's entity as it stands.
			UID02147AE mUID02147AE = _UID02147AM.Retrieves(_XEventArgs,oUID02147AE);

				ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + mUID02147AE.DATA_STATUS_CODE);
				
				foreach(LogisticException logicerr in mUID02147AE.Exceptions){
					ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + logicerr.Name + " - " + logicerr.Logistic + " - " + logicerr.Refx);
				}
				
				ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + mUID02147AE.Exceptions.Count);
				ZZTrace.Debug(ZFILE_NAME,mUID02147AE.APPV_CODE);

				// Both branches do the same thing. The view keeps its previous entity unless the
				// model reports Verified; then the entity and the event status and stage replace
				// the view's values.
				if(cDefined_Code == "LOOKUP") {
					if(mUID02147AE.DATA_STATUS_CODE == "Verified") {
					_UID02147AV.Entity = mUID02147AE;
				_UID02147AV.ZZVIEW_STATUS_CODE= _UID02147AV.ZZEventStatus;
				_UID02147AV.ZZVIEW_STAGEU_CODE = _UID02147AV.ZZEventStage;
					}
				} else {
					if(mUID02147AE.DATA_STATUS_CODE == "Verified") {
					_UID02147AV.Entity = mUID02147AE;
				_UID02147AV.ZZVIEW_STATUS_CODE= _UID02147AV.ZZEventStatus;
				_UID02147AV.ZZVIEW_STAGEU_CODE = _UID02147AV.ZZEventStage;
					}
				}
				
				// Menampung Error dari Factory
				_UID02147AV.Exceptions = mUID02147AE.Exceptions;

	}
	
	public override void OnDefault() 
	{
	UID02147AE mUID02147AE = _UID02147AM.Default(_UID02147AV.Entity);

		// Commit happens before the view is updated, and only with no exceptions; otherwise the
		// view keeps its old entity and only shows the errors.
		if(mUID02147AE.Exceptions.Count == 0) {
			Trans.Commit();
			
					_UID02147AV.Entity = mUID02147AE;
				_UID02147AV.ZZVIEW_STATUS_CODE= _UID02147AV.ZZEventStatus;
				_UID02147AV.ZZVIEW_STAGEU_CODE = _UID02147AV.ZZEventStage;
		}
		
		// Menampung Error dari Factory
		_UID02147AV.Exceptions = mUID02147AE.Exceptions;
	}

	public override void OnUpdate() 
	{
	UID02147AE mUID02147AE = _UID02147AM.Update(_UID02147AV.Entity);

			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + mUID02147AE.DATA_STATUS_CODE);
				
				foreach(LogisticException logicerr in mUID02147AE.Exceptions){
					ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + logicerr.Name + " - " + logicerr.Logistic + " - " + logicerr.Refx);
				}
				
				ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + mUID02147AE.Exceptions.Count);

		// Same rule as OnDefault, after the returned status and each exception have been traced.
		if(mUID02147AE.Exceptions.Count == 0) {
			Trans.Commit();
			
					_UID02147AV.Entity = mUID02147AE;
				_UID02147AV.ZZVIEW_STATUS_CODE= _UID02147AV.ZZEventStatus;
				_UID02147AV.ZZVIEW_STAGEU_CODE = _UID02147AV.ZZEventStage;
		}
		
		// Menampung Error dari Factory
		_UID02147AV.Exceptions = mUID02147AE.Exceptions;
	}

	public override void OnAddNew() 
	{
	UID02147AE mUID02147AE = _UID02147AM.AddNew(_UID02147AV.Entity);

			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + mUID02147AE.DATA_STATUS_CODE);
				
				foreach(LogisticException logicerr in mUID02147AE.Exceptions){
					ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + logicerr.Name + " - " + logicerr.Logistic + " - " + logicerr.Refx);
				}
				
				ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + mUID02147AE.Exceptions.Count);

		// Same commit-then-adopt rule; a non-empty Exceptions list leaves the entered entity in
		// the view unchanged.
		if(mUID02147AE.Exceptions.Count == 0) {
			Trans.Commit();
			
					_UID02147AV.Entity = mUID02147AE;
				_UID02147AV.ZZVIEW_STATUS_CODE= _UID02147AV.ZZEventStatus;
				_UID02147AV.ZZVIEW_STAGEU_CODE = _UID02147AV.ZZEventStage;
		}
		
		// Menampung Error dari Factory
		_UID02147AV.Exceptions = mUID02147AE.Exceptions;
	}

	public override void OnDelete() 
	{
	UID02147AE mUID02147AE = _UID02147AM.Delete(_UID02147AV.Entity);

		// After a committed delete, OnRetrieve("NEXT") reloads the view and overwrites its
		// Exceptions, so the assignment after this block must stay last to show the delete's own
		// errors.
		if(mUID02147AE.Exceptions.Count == 0) {
			Trans.Commit();

		// Setelah Delete Refresh
		OnRetrieve("NEXT");
		
					_UID02147AV.ZZVIEW_STATUS_CODE= _UID02147AV.ZZEventStatus;
				_UID02147AV.ZZVIEW_STAGEU_CODE = _UID02147AV.ZZEventStage;
		} 
		
		// Menampung Error dari Factory
		_UID02147AV.Exceptions = mUID02147AE.Exceptions;
	}
	
	public override void OnUserDef(string cAction_Code,string cDefined_Code)
	{
	// The action code, defined code, current view status and sender UID02147A go to the model
	// through _XEventArgs; unlike the other save handlers, this method never calls Trans.Commit.
	_XEventArgs.UDEF_CODE = cDefined_Code;
	_XEventArgs.Events = cAction_Code;
	_XEventArgs.STATUS_CODE = _UID02147AV.ZZVIEW_STATUS_CODE;
	
	_XEventArgs.Sender = "UID02147A";

	UID02147AE mUID02147AE = _UID02147AM.UserDefine(_XEventArgs,_UID02147AV.Entity);

		if(mUID02147AE.Exceptions.Count == 0) {

					_UID02147AV.Entity = mUID02147AE;
				_UID02147AV.ZZVIEW_STATUS_CODE= _UID02147AV.ZZEventStatus;
				_UID02147AV.ZZVIEW_STAGEU_CODE = _UID02147AV.ZZEventStage;
				
				ZZTrace.Debug(ZFILE_NAME,cAction_Code + "," +  cDefined_Code);
		}
		
		// Menampung Error dari Factory
		_UID02147AV.Exceptions = mUID02147AE.Exceptions;
	}
	
	#endregion
	
	public override void Process()
	{
		try {			
			// Writeable is set before the model receives the context. Initialize runs after Trans
			// and ZZLiveBlock are assigned, and base.Process follows, so anything it triggers
			// finds the model initialized.
			Trans = new StreamContext(DbName);
			Trans.Writeable = true;
			
			_UID02147AM.Trans = Trans;
			_UID02147AM.ZZLiveBlock = _UID02147AV.ZZLiveBlock;
			_UID02147AM.Initialize();
			
			base.Process();
			
			ZZTrace.Debug(ZFILE_NAME,"Process");

		} catch(LogisticException exp) {
			// A LogisticException goes to the view as is. Any other exception is wrapped below as
			// a LogisticException named UID02147A with the exception type name and message, so the
			// view handles one error type.
			_UID02147AV.Exceptions.Add(exp);
			ZZTrace.Error(ZFILE_NAME,exp);
			
			// A failing rollback is traced here, while the second handler discards rollback errors
			// without tracing.
			try {
				Trans.RollBack();
			} catch ( Exception ex) {
			ZZTrace.Error(ZFILE_NAME,ex);
			}
		} catch(Exception exp) {
			_UID02147AV.Exceptions.Add(new LogisticException("UID02147A", exp.GetType().Name, exp.Message));
			ZZTrace.Error(ZFILE_NAME,exp);
			
			try {
				Trans.RollBack();
			} catch (Exception) {
			}
		} finally {
			// Always runs; if StreamContext construction threw, Trans was not assigned.
			if (Trans != null)
				Trans.Close();

			ZZTrace.Debug(ZFILE_NAME,"Finally");
		}
	}



	#region *** Override Method ***
	public override void OnInit(System.Web.HttpContext objHttpContext)
	{
		// The view initializes first, since DbName, ZZEventArgs, view status and logon id are read
		// from it; setValue on the view runs only after those copies.
		_UID02147AV.OnInit(objHttpContext);

		DbName = _UID02147AV.DbName;
		
		ZZEventArgs = _UID02147AV.ZZEventArgs;
		
		ZZVIEW_STATUS_CODE = _UID02147AV.ZZVIEW_STATUS_CODE;
		
		_UID02147AM.ZZLOGON_ID = _UID02147AV.ZZLOGON_ID;
		
		_UID02147AV.setValue();
	}
	
	public override void Render(HtmlTextWriter objTextWriter)
	{
		// getValue on the view runs before its Render writes the page.
		_UID02147AV.getValue();
	
			_UID02147AV.Render(objTextWriter);

	}
	#endregion

}
}
