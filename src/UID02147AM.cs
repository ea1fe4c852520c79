/*
 * Maintains records of the ZNAPVCDM table, keyed by APPV_CODE, through its BLogic base's Trans,
 * ZZLiveBlock and ZZLOGON_ID: it validates and defaults entities, builds a search grid, steps
 * between single records, and inserts, updates and deletes rows. Initialize must run after those
 * base members are set, because it copies them into the helper objects that every later call
 * depends on. Each public operation that touches data first checks a document right for
 * "UID02147A". Failures are reported by adding a LogisticException to the entity's Exceptions list
 * and returning the entity, not by throwing. AddNew and Update run Verify before any write.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 授權代碼檔維護
    /// </summary>
	public class UID02147AM:BLogic 
    {
        /// <summary>
        /// Used as the source tag for the ZZTrace.Debug calls in Retrieves.
        /// </summary>
        private const string ZFILE_NAME = "UID02147AM";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Shared with Update and Delete, which rebuild it on each call; Retrieves declares a local
        /// of the same name instead.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        /// <summary>
        /// Retrieves, Update and Delete each replace this with a new condition before use, so no
        /// filter carries over between calls.
        /// </summary>
        private Condition objCondition;
        /// <summary>
        /// UID_CODE is set in the constructor, and Default reads defaults through this object.
        /// </summary>
        ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Bound to table ZNAPVCDM in Initialize; it supplies the row filters for reads, updates
        /// and deletes, and the security codes for new rows.
        /// </summary>
        ZZDataPermission _DataPermission = new ZZDataPermission();
        ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();

        public UID02147AM()
        {
            objDefault.UID_CODE = "UID02147A";
        }

        /// <summary>
        /// Call this after Trans, ZZLiveBlock and ZZLOGON_ID are set on this object. The helpers
        /// receive these values here, and DataAccessRight runs only after TABLE_NAME is assigned.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;

            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            _DataPermission.TABLE_NAME = "ZNAPVCDM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;

            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans = Trans;
        }

        /// <summary>
        /// APPV_CODE must not be null, because Trim is called on it before the emptiness check.
        /// Both checks always run, so one entity can collect two DataMiss errors. The trimmed code
        /// stays on the entity that is returned, which AddNew and Update rely on.
        /// </summary>
        public UID02147AE Verify(UID02147AE _Entity)
        {
            // TRIM_DATA
            _Entity.APPV_CODE     = _Entity.APPV_CODE.Trim();

            if (Util.IsNullOrEmpty(_Entity.APPV_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataMiss", ""));
            }
            if (Util.IsNullOrEmpty(_Entity.APPV_NAME01))
            {
                _Entity.Exceptions.Add(new LogisticException("APPV_NAME01", "DataMiss", ""));
            }
            return _Entity;
        }

        /// <summary>
        /// Returns a new list holding the same entity objects, each checked and changed in place by
        /// the single-entity Verify. An empty input gives an empty list.
        /// </summary>
        public List<UID02147AE> Verify(List<UID02147AE> _Entitys)
        {
            List<UID02147AE> list = new List<UID02147AE>();
            foreach (UID02147AE _Entity in _Entitys)
            {
                list.Add(Verify(_Entity));
            }
            return list;
        }

        /// <summary>
        /// The current value of each field is passed to getDefault along with the field name, and
        /// the result replaces that field.
        /// </summary>
        public UID02147AE Default(UID02147AE _Entity)
        {
            _Entity.APPV_CODE = objDefault.getDefault("APPV_CODE", _Entity.APPV_CODE);
            _Entity.APPV_NAME01 = objDefault.getDefault("APPV_NAME01", _Entity.APPV_NAME01);
            return _Entity;
        }

        /// <summary>
        /// Like the list form of Verify: it returns a new list of the same entities, each changed
        /// in place.
        /// </summary>
        public List<UID02147AE> Default(List<UID02147AE> _Entitys)
        {
            List<UID02147AE> list = new List<UID02147AE>();
            foreach (UID02147AE _Entity in _Entitys)
            {
                list.Add(Default(_Entity));
            }
            return list;
        }

        /// <summary>
        /// Builds a grid of rows from query QID02147A. If the ACCESS right is missing, only a
        /// NotAccessRight error is added and no query runs.
        /// </summary>
        public UID02147AE Search(XEventArgs objEventArgs, UID02147AE _Entity)
        {
			#region  Docs_Permission 
            if (!_DocsPermission.AccessRight("UID02147A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02147A", "NotAccessRight", ""));
                return _Entity;
            }
            #endregion

            ZZSQLStatement objSQLStatement = new ZZSQLStatement();
            objSQLStatement.Trans = this.Trans;
            objSQLStatement.UID_CODE = "UID02147A";
            objSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
            // Asks for one row more than Top, so Top 50 yields at most 51 rows. QueryRows.Top
            // below uses the same value.
            objSQLStatement.Restrict    = objEventArgs.Top + 1;
            objSQLStatement.Process("QID02147A");
            ZZQLite objZZQLite = objSQLStatement.oZZQLite;
            // Three type/value pairs from the event data, T1/V1 to T3/V3, are each handed to
            // AddXWhereClause as they are. Make must run after them so SQLStatement includes them.
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            objZZQLite.Make();

            QueryRows objQueryRows = new QueryRows(Trans);
            objQueryRows.CommandText = objZZQLite.SQLStatement;
            objQueryRows.Top = objEventArgs.Top + 1;
            objQueryRows.Open();

            Wxf _wxf = new Wxf();

            // Grid columns are declared in the order of AttributeMappings, the same order used
            // below to read each row.
            _wxf.XDeclareStart();
            foreach (AttributeMapping map in objZZQLite.AttributeMappings)
            {
                _wxf.XDeclare(map);
            }
            _wxf.XDeclareFinal();

            ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
            objZZCOLUMN.Trans = Trans;
            string rowData;
            object cellData;
            int i;
            while (!objQueryRows.EOF)
            {
                
                _wxf.AddNew();
                rowData = "";
                i = 0;
                // Cells are read by position i, so the mapping order must match the column order
                // of the generated SQL.
                foreach (AttributeMapping map in objZZQLite.AttributeMappings)
                {
                    cellData = objQueryRows[i];
                    _wxf[map.Name] = cellData;

                    // Loads column metadata for each cell so that primary-key columns can be
                    // detected.
                    objZZCOLUMN.getDefault(map.TableName, map.ColumnName);
                    if (objZZCOLUMN.PK_COLUMN_BIT)
                    {
                        if (rowData != "")
                            rowData += "|";

                        // Each key cell becomes Base64 of "COLUMN=value", and several keys are
                        // joined by "|". For key APPV_CODE with value A01, PK_DATA is the Base64
                        // form of "APPV_CODE=A01".
                        rowData += ZZGeneral.Base64Encoder(map.ColumnName + "=" + cellData);
                    }

                    i++;
                }
                _wxf.PK_DATA = rowData;
                _wxf.Update();

                objQueryRows.MoveNext();
            }
            // The reader is closed only after every row has been copied into the grid.
            objQueryRows.Close();

            _Entity.Wxf = _wxf;
            return _Entity;
        }

        /// <summary>
        /// Loads at most one record into the entity, picked by the navigation code in UDEF_CODE.
        /// Only the first returned row is used, so the sort direction decides which record is
        /// loaded.
        /// </summary>
        public UID02147AE Retrieves(XEventArgs objEventArgs, UID02147AE _Entity)
        {
			#region  Docs_Permission 
            if (!_DocsPermission.AccessRight("UID02147A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02147A", "NotAccessRight", ""));
                return _Entity;
            }
            #endregion

            List<UID02147AE> list = new List<UID02147AE>();

            CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(ZNAPVCDMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
            objCondition = objRetrieveEntity.NewCondition();

            // The ordering setting decides whether APPV_CODE runs ascending. Every branch below is
            // written in terms of it.
            bool bAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

            string lookupColumnName, lookupData, dataFieldName;

            Condition objCondition2;

            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    objRetrieveEntity.OrderBy("APPV_CODE", bAsc);
                    break;
                case "LAST":
                    // Sorting against the configured direction puts the last record first.
                    objRetrieveEntity.OrderBy("APPV_CODE", !bAsc);
                    break;
                case "NEXT":
                    // The anchor is P_DATA when it is non-empty and APPV_CODE otherwise. With
                    // ascending order and an anchor of "B", the filter is APPV_CODE > "B" sorted
                    // ascending, so the first row is the next code, such as "C".
                    if (_Entity.P_DATA == "")
                    {
                        if (bAsc)
                            objCondition.GreaterThan("APPV_CODE", _Entity.APPV_CODE);
                        else
                            objCondition.LessThan("APPV_CODE", _Entity.APPV_CODE);
                    }
                    else
                    {
                        if (bAsc)
                            objCondition.GreaterThan("APPV_CODE", _Entity.P_DATA);
                        else
                            objCondition.LessThan("APPV_CODE", _Entity.P_DATA);
                    }
                    objRetrieveEntity.OrderBy("APPV_CODE", bAsc);
                    break;
                case "PREV":
                    // The mirror of NEXT: the filter takes codes strictly before the current one
                    // and sorts against the configured direction, so the first row is the nearest
                    // predecessor. With ascending order and current "C", the query is < "C" sorted
                    // descending, giving "B".
                    if (bAsc)
                    {
                        objCondition.LessThan("APPV_CODE", _Entity.APPV_CODE);
                        objRetrieveEntity.OrderBy("APPV_CODE", !bAsc);
                    }
                    else
                    {
                        objCondition.GreaterThan("APPV_CODE", _Entity.APPV_CODE);
                        objRetrieveEntity.OrderBy("APPV_CODE", !bAsc);
                    }
                    break;
                case "CANCEL":
                    objRetrieveEntity.OrderBy("APPV_CODE", bAsc);
                    break;
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

                    lookupColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    lookupData       = objEventArgs.Data["LOOKUP_DATA"];

                    // A ";" is appended before splitting, so "A;B" becomes ["A","B",""]. Each
                    // entry, including the final empty one, receives an expression with
                    // LOOKUP_DATA.
                    lookupColumnName = lookupColumnName + ";";
                    string[] lookupColumns = lookupColumnName.Split(';');
                    for (int i = 0; i < lookupColumns.Length; ++i)
                    {
                        dataFieldName = lookupColumns[i];

                        // When the event data has more than one entry, each column gets its own
                        // sub-condition from NewCondition. Otherwise the expression goes straight
                        // onto the main condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            objCondition2 = objCondition.NewCondition();
                            objCondition2.Expression(dataFieldName, lookupData);
                        }
                        else
                        {
                            objCondition.Expression(dataFieldName, lookupData);
                        }
                    }

                    objRetrieveEntity.OrderBy("APPV_CODE", bAsc);
                    break;
                case "ACTIVETAB":
                    // Filters on the exact code only when one is given. Otherwise the first record
                    // in sort order is returned.
                    if (_Entity.APPV_CODE != "")
                    {
                        objCondition.Equals("APPV_CODE", _Entity.APPV_CODE);
                    }
                    objRetrieveEntity.OrderBy("APPV_CODE", bAsc);
                    break;
                default:
                    if (_Entity.APPV_CODE != "")
                    {
                        objCondition.Equals("APPV_CODE", _Entity.APPV_CODE);
                    }
                    objRetrieveEntity.OrderBy("APPV_CODE", bAsc);
                    break;
            }
			#region DataPermission
			// Must follow the switch so that the data-permission filter is added on top of the
			// navigation condition.
			_DataPermission.AccessCondition(objCondition);
			#endregion
            List<ZNAPVCDMEntity> entitys = Trans.RetrieveEntitys<ZNAPVCDMEntity>(objRetrieveEntity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + entitys.Count);
			
            // Empty results are reported per navigation code: NEXT gives DataEOF, PREV gives
            // DataBOF, and FIRST or LAST give DataBlank. LOOKUP and ACTIVETAB leave the entity as
            // it is.
            if (entitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (entitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (entitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (entitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
                // Do nothing
            }
            else if (entitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
                // Do nothing
            }
            else if (entitys.Count == 0)
            {
                // Any other code with no rows leaves the entity unchanged, except CANCEL, which
                // still marks it Verified.
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                ZNAPVCDMEntity row = entitys[0];

                // Turns on the global debug-log flag before the row is copied.
                ZZTrace.IXLELIN_DEBUG_LOG = true;
				_Entity.APPV_CODE         = row.APPV_CODE;
				_Entity.APPV_NAME01         = row.APPV_NAME01;
				_Entity.UZADD_DATE          = _Convert.ToDateTimeString(row.ZADD_DATE);
				_Entity.UZADD_USER          = row.ZADD_USER;
				_Entity.UZCHG_DATE          = _Convert.ToDateTimeString(row.ZCHG_DATE);
				_Entity.UZCHG_USER          = row.ZCHG_USER;
				_Entity.USECURITY_CODE1     = row.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2     = row.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3     = row.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4     = row.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5     = row.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6     = row.ZSECURITY_CODE6;
                _Entity.DATA_STATUS_CODE = "Verified";
			}
            return _Entity;
        }

        /// <summary>
        /// Inserts a new row. It stops at the first failure, in this order: missing ADDNEW right,
        /// validation errors, or an existing row with the same code.
        /// </summary>
        public UID02147AE AddNew(UID02147AE _Entity)
        {
			#region  Docs_Permission 
            if (!_DocsPermission.AccessRight("UID02147A", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02147A", "NotAddnewRight", ""));
                return _Entity;
            }
            #endregion
			
            _Entity.ATVT_CODE = "ADDNEW";

            // Verify trims APPV_CODE, so the existence check and the insert both use the trimmed
            // key.
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }
			
            ZNAPVCDMEntity row = new ZNAPVCDMEntity();
            ZZHDKeyLib objHDKeyLib = new ZZHDKeyLib();
            objHDKeyLib.Trans = Trans;

            row.APPV_CODE            = _Entity.APPV_CODE;
            // Only the key is set before the lookup. A Verified result means a row with that code
            // already exists, and the error carries the duplicate code.
            Trans.RetrieveEntity(row);
            if (row.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataExist", _Entity.APPV_CODE));
                return _Entity;
            }

			// The add date comes from the local clock and the add user is the logon id.
			row.ZADD_DATE          = DateTime.Now;
			row.ZADD_USER          = ZZLOGON_ID;
			#region DataPermission
			// Data rights are reloaded here so the six security codes and the security right
			// stamped on the new row match the current table setting.
			_DataPermission.TABLE_NAME="ZNAPVCDM";
			_DataPermission.DataAccessRight();
			row.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			row.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			row.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			row.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			row.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			row.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			row.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			#endregion
			
			// The audit and security values are copied back to the entity before the save, so the
			// caller sees what was written.
			_Entity.UZADD_DATE             = _Convert.ToDateTimeString(row.ZADD_DATE);
			_Entity.UZADD_USER             = row.ZADD_USER;
			_Entity.UZCHG_DATE             = _Convert.ToDateTimeString(row.ZCHG_DATE);
			_Entity.UZCHG_USER             = row.ZCHG_USER;
			_Entity.USECURITY_CODE1        = row.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2        = row.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3        = row.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4        = row.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5        = row.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6        = row.ZSECURITY_CODE6;

			row.APPV_CODE = _Entity.APPV_CODE;
			row.APPV_NAME01 = _Entity.APPV_NAME01;


			// The save happens only after every check has passed. The entity is marked Verified
			// only after it.
			Trans.SaveChanges(row);
            _Entity.DATA_STATUS_CODE = "Verified";
			
			return _Entity;
        }

        /// <summary>
        /// Changes APPV_NAME01 of an existing row, found through APPV_CODE and the
        /// update-permission filter.
        /// </summary>
        public UID02147AE Update(UID02147AE _Entity)
        {
			#region  Docs_Permission 
            if (!_DocsPermission.AccessRight("UID02147A", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02147A", "NotUpdateRight", ""));
                return _Entity;
            }
            #endregion
			
            _Entity.ATVT_CODE = "UPDATE";

            // This runs before Verify's trim, so an empty code records DataMiss here and again in
            // Verify. A code of blanks passes this check but is caught by Verify once trimmed.
            if (_Entity.APPV_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataMiss", ""));
            }

            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

                objRetrieveEntity = new CriteriaRetrieve(typeof(ZNAPVCDMEntity));
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("APPV_CODE", _Entity.APPV_CODE);
			#region DataPermission
			// Narrows the lookup so that only rows the user may update are found. A row outside
			// that filter is reported as DataNotFd.
			_DataPermission.UpdateCondition(objCondition);
			#endregion
            EntityObject _EntityObject = Trans.RetrieveEntity(objRetrieveEntity);
            if (_EntityObject != null)
            {
            
                ZNAPVCDMEntity row = (ZNAPVCDMEntity)_EntityObject;
                // The row must be both returned and Verified. Either failure adds DataNotFd and
                // nothing is written.
                if (row.Verified)
                {
                    // Only the change date and user are stamped; the add audit and security codes
                    // are kept from the stored row.
                    row.ZCHG_DATE = DateTime.Now;
                    row.ZCHG_USER = ZZLOGON_ID;

                    row.APPV_CODE = _Entity.APPV_CODE;
                    row.APPV_NAME01 = _Entity.APPV_NAME01;

                    Trans.SaveChanges(row);
			
                    // Audit and security values are copied back after the save, so the entity
                    // reflects the saved row.
                    _Entity.UZADD_DATE             = _Convert.ToDateTimeString(row.ZADD_DATE);
                    _Entity.UZADD_USER             = row.ZADD_USER;
                    _Entity.UZCHG_DATE             = _Convert.ToDateTimeString(row.ZCHG_DATE);
                    _Entity.UZCHG_USER             = row.ZCHG_USER;
                    _Entity.USECURITY_CODE1        = row.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2        = row.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3        = row.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4        = row.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5        = row.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6        = row.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataNotFd", ""));
                }

			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataNotFd", ""));
			}
            return _Entity;
        }

        /// <summary>
        /// Deletes one row by APPV_CODE. Verify is not called, so the code is used untrimmed and
        /// the name is not checked.
        /// </summary>
        public UID02147AE Delete(UID02147AE _Entity)
        {
			#region  Docs_Permission 
            if (!_DocsPermission.AccessRight("UID02147A", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02147A", "NotDeleteRight", ""));
                return _Entity;
            }
            #endregion
			
            _Entity.ATVT_CODE = "DELETE";
            if(_Entity.APPV_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataMiss", ""));
                return _Entity;
            }
			
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZNAPVCDMEntity));
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("APPV_CODE", _Entity.APPV_CODE);
			#region DataPermission
			// Limits the lookup to rows the user may delete. Rows outside the filter give
			// DataNotFd.
			_DataPermission.DeleteCondition(objCondition);
			#endregion
                EntityObject _EntityObject = Trans.RetrieveEntity(objRetrieveEntity);
                if (_EntityObject != null)
                {
                if (_EntityObject.Verified)
                {
                    // A successful delete adds no exception and leaves DATA_STATUS_CODE unchanged.
                    Trans.DeleteEntity(_EntityObject);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataNotFd", ""));
                    return _Entity;
			    }	
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("APPV_CODE", "DataNotFd", ""));
			}
            return _Entity;
        }

        /// <summary>
        /// Returns the entity unchanged and does not read cMethod.
        /// </summary>
        public UID02147AE UserDefine(XEventArgs cMethod, UID02147AE _Entity)
        {
            return _Entity;
        }
    }
}
