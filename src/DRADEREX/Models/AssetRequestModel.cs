/*
 * Maps rows of the asset request table to a flat model and carries out the list, lookup, save,
 * delete and pop-up operations that AssetRequestController forwards. Every public static method
 * opens and disposes its own SYLALIN_DB_RL_SystemContext. AssetRequestByID instead takes a
 * caller's context, so the edit view and delete can share one lookup. Saves pick update or insert
 * by whether the model's id already exists, deletes and discards confirm the row before running a
 * stored procedure, and each operation reports its outcome as a status string.
 */
using DRADEREX.Data;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.Data;

namespace DRADEREX.Models
{
    public class AssetRequestModel
    {
        /// <summary>
        /// Marks idTbl_AssetRequest as the key property; saves, lookups, deletes and pop-up actions
        /// all match rows on this value.
        /// </summary>
        [Key]
        public int idTbl_AssetRequest { get; set; }
        /// <summary>
        /// AssetId is nullable, so a request row can be stored and copied without a linked asset
        /// value.
        /// </summary>
        public int? AssetId { get; set; }
        public string? RequestedEmployeeNo { get; set; }
        public string? ApprovedByEmployeeNo { get; set; }
        public string? Machinetype { get; set; }
        public string? Status { get; set; }
        public string? Purpose { get; set; }
        /// <summary>
        /// Request and receive times, like IsApprove and IsReceived, are held as text and copied
        /// through without parsing.
        /// </summary>
        public string? RequestDatetime { get; set; }
        public string? ReceiveDatetime { get; set; }
        public string? IsApprove { get; set; }
        public string? IsReceived { get; set; }

        /// <summary>
        /// Builds the AssetRequestModel inside the query, so only these columns are read and
        /// nothing is tracked. Returns null when id matches no row.
        /// </summary>
        public static AssetRequestModel AssetRequestByID(SYLALIN_DB_RL_SystemContext db, int id)
        {
            return db.Tbl_AssetRequest.Where(model => model.IdTblAssetRequest == id).Select(result => new AssetRequestModel
            {
                idTbl_AssetRequest = result.IdTblAssetRequest,
                AssetId = result.AssetId,
                RequestedEmployeeNo = result.RequestedEmployeeNo,
                ApprovedByEmployeeNo = result.ApprovedByEmployeeNo,
                Machinetype = result.Machinetype,
                Status = result.Status,
                Purpose = result.Purpose,
                RequestDatetime = result.RequestDatetime,
                ReceiveDatetime = result.ReceiveDatetime,
                IsApprove = result.IsApprove,
                IsReceived = result.IsReceived
            }).FirstOrDefault();
        }

        //MethodName : GetAssetRequestList
        //Description : This method is used for sending the data to ajax call 
        public static object GetAssetRequestList()
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                // ToList runs the query while db is still open. The anonymous property names
                // become the field names of each row once the controller serializes the list with
                // Json.
                return db.Tbl_AssetRequest.Select(x => new
                {

                    idTbl_AssetRequest = x.IdTblAssetRequest

                    ,
                    AssetId = x.AssetId

                    ,
                    RequestedEmployeeNo = x.RequestedEmployeeNo

                    ,
                    ApprovedByEmployeeNo = x.ApprovedByEmployeeNo

                    ,
                    Machinetype = x.Machinetype

                    ,
                    Status = x.Status

                    ,
                    Purpose = x.Purpose

                    ,
                    RequestDatetime = x.RequestDatetime

                    ,
                    ReceiveDatetime = x.ReceiveDatetime

                    ,
                    IsApprove = x.IsApprove

                    ,
                    IsReceived = x.IsReceived

                }).ToList();
            }
        }

        //MethodName : GetAssetRequestEditView
        //Description : This method is for getting and updating data
        public static AssetRequestModel GetAssetRequestEditView(int id)
        {
            using var db = new SYLALIN_DB_RL_SystemContext();
            // Returns null for an unknown id. The using declaration disposes db only after the
            // lookup has run.
            return AssetRequestByID(db, id);
        }

        //MethodName : SaveAssetRequest
        //Description : This method is for saving data and update the whole table
        public static string SaveAssetRequest(AssetRequestModel model, string isChanged)
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                // AsNoTracking returns a detached entity, so the update branch has to mark it
                // Modified before SaveChanges will write it.
                var resultExist = db.Tbl_AssetRequest.Where(x => x.IdTblAssetRequest == model.idTbl_AssetRequest)
                                        .AsNoTracking().FirstOrDefault();

                // An existing id means update; otherwise the row is inserted. For example, a model
                // with id 0, when no row has id 0, is inserted and "Saved" is returned.
                if (resultExist != null)
                {

                    resultExist.IdTblAssetRequest = model.idTbl_AssetRequest;
                    resultExist.AssetId = model.AssetId;
                    resultExist.RequestedEmployeeNo = model.RequestedEmployeeNo;
                    resultExist.ApprovedByEmployeeNo = model.ApprovedByEmployeeNo;
                    resultExist.Machinetype = model.Machinetype;
                    resultExist.Status = model.Status;
                    resultExist.Purpose = model.Purpose;
                    resultExist.RequestDatetime = model.RequestDatetime;
                    resultExist.ReceiveDatetime = model.ReceiveDatetime;
                    resultExist.IsApprove = model.IsApprove;
                    resultExist.IsReceived = model.IsReceived;
                    // Modified marks every non-key column as changed, so all of them are written
                    // from model, and a null in model clears the stored value.
                    db.Entry(resultExist).State = EntityState.Modified;
                    db.SaveChanges();

                    return "Updated";
                }
                else
                {
                    var query = new Tbl_AssetRequest
                    {
                        IdTblAssetRequest = model.idTbl_AssetRequest,
                        AssetId = model.AssetId,
                        RequestedEmployeeNo = model.RequestedEmployeeNo,
                        ApprovedByEmployeeNo = model.ApprovedByEmployeeNo,
                        Machinetype = model.Machinetype,
                        Status = model.Status,
                        Purpose = model.Purpose,
                        RequestDatetime = model.RequestDatetime,
                        ReceiveDatetime = model.ReceiveDatetime,
                        IsApprove = model.IsApprove,
                        IsReceived = model.IsReceived
                    };
                    db.Add(query);
                    db.SaveChanges();
                    return "Saved";
                }
            }
        }

        //MethodName : DeleteAssetRequest
        //Description : This method is for deleting data
        public static string DeleteAssetRequest(int id)
        {
            using var db = new SYLALIN_DB_RL_SystemContext();
            // Checking existence first means an unknown id returns "Does Not Exist" without
            // running the procedure.
            var res = AssetRequestByID(db, id);
            if (res != null)
            {
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@id", id);
                // @result is an nvarchar(50) output for the procedure to fill. The returned status
                // comes from the lookup, not from this value.
                parameters[1] = new SqlParameter("@result", SqlDbType.NVarChar, 50);
                parameters[1].Direction = ParameterDirection.Output;
                // The parameter objects bind to @id and @result by name in the SQL text, and out
                // marks @result as written back by the procedure.
                db.Database.ExecuteSqlRaw("EXEC [dbo].SP_Tbl_AsetRequest_Delete @id, @result out", parameters);
                return "Deleted";
            }
            return "Does Not Exist";
        }

        //MethodName : EditablePopUpSave
        //Description : This method is for Editable Pop Ups in inserting data
        public static string EditablePopUpSave(int id)
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                var resultExist = db.Tbl_AssetRequest.Where(x => x.IdTblAssetRequest == id)
                                        .AsNoTracking().FirstOrDefault();

                // An id already present returns "Exist", and nothing is inserted.
                if (resultExist != null)
                {
                    return "Exist";
                }
                else
                {
                    // A new Tbl_AssetRequest with no properties assigned is added, so the row is
                    // stored with default values rather than anything taken from id.
                    Tbl_AssetRequest tblAssetRequest = new Tbl_AssetRequest();

                    db.Add(tblAssetRequest);
                    db.SaveChanges();

                    return "Success";
                }
            }
        }

        //MethodName : EditablePopUpUpdate
        //Description : This method is for Editable Pop Ups in updating data
        public static string EditablePopUpUpdate(int id)
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                var resultExist = db.Tbl_AssetRequest.Where(x => x.IdTblAssetRequest == id)
                                        .AsNoTracking().FirstOrDefault();

                if (resultExist != null)
                {
                    // The unchanged row is attached as Modified, so SaveChanges writes back the
                    // values just read.
                    db.Entry(resultExist).State = EntityState.Modified;
                    db.SaveChanges();

                    return "Updated";
                }
                else
                {
                    return "Does Not Exist";
                }
            }
        }

        //MethodName : DiscardAssetRequest
        //Description : This method is for discarding data
        public static string DiscardAssetRequest(int id)
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                var resultExist = db.Tbl_AssetRequest.Where(x => x.IdTblAssetRequest == id)
                .AsNoTracking().FirstOrDefault();
                // Discarding runs the same delete procedure as DeleteAssetRequest. Only the
                // existence query and the "Discarded" result differ.
                if (resultExist != null)
                {
                    SqlParameter[] parameters = new SqlParameter[2];
                    parameters[0] = new SqlParameter("@id", id);
                    parameters[1] = new SqlParameter("@result", SqlDbType.NVarChar, 50);
                    parameters[1].Direction = ParameterDirection.Output;
                    db.Database.ExecuteSqlRaw("EXEC [dbo].SP_Tbl_AsetRequest_Delete @id, @result out", parameters);
                    return "Discarded";
                }
                return "Does Not Exist";
            }
        }
    }
}
