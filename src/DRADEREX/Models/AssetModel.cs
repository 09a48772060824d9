/*
 * Maps rows of the asset list table to a flat model and performs its reads and writes. Each static
 * method opens and disposes its own SYLALIN_DB_RL_SystemContext, so no context outlives a call.
 * AssetListByAssetID is the one helper that takes a caller's context, which lets the edit view and
 * delete share a lookup. Saving picks insert or update by whether the id already exists, and
 * deleting or discarding confirms the row before running a stored procedure. QRCode turns a row's
 * machine code into a ZXing QR bit matrix, and a missing row is reported with status strings such
 * as "Does Not Exist".
 */
using DRADEREX.Data;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.Data;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace DRADEREX.Models
{
    public class AssetModel
    {
        /// <summary>
        /// Marks idTbl_AssetList as the key property; SaveAsset and every lookup match table rows
        /// on this value.
        /// </summary>
        [Key]
        public int idTbl_AssetList { get; set; }
        /// <summary>
        /// Date holds text rather than a DateTime, so whatever format the table stores passes
        /// through unchanged.
        /// </summary>
        public string? Date { get; set; }
        public string? Machinecode { get; set; }
        public string? Machinetype { get; set; }
        public string? Serialnumber { get; set; }
        public string? Brand { get; set; }
        public string? Assetlocation { get; set; }
        public string? PersonnelNo { get; set; }
        public string? Status { get; set; }
        public string? Remarks { get; set; }


        /// <summary>
        /// Builds the AssetModel inside the query, so only the listed columns are read and the
        /// result is not tracked by db. Returns null when no row has this id. Taking the context as
        /// a parameter lets callers reuse one that is already open.
        /// </summary>
        public static AssetModel AssetListByAssetID(SYLALIN_DB_RL_SystemContext db, int id)
        {
            return db.Tbl_AssetList.Where(model => model.IdTblAssetList == id).Select(result => new AssetModel
            {
                idTbl_AssetList = result.IdTblAssetList,
                Date = result.Date,
                Machinecode = result.Machinecode,
                Machinetype = result.Machinetype,
                Serialnumber = result.Serialnumber,
                Brand = result.Brand,
                Assetlocation = result.Assetlocation,
                PersonnelNo = result.PersonnelNo,
                Status = result.Status,
                Remarks = result.Remarks
            }).FirstOrDefault();
        }

        /// <summary>
        /// ToList runs the query before the using block disposes the context; a deferred query
        /// would otherwise run against a disposed context.
        /// </summary>
        public static object GetAssetList()
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                return db.Tbl_AssetList
                    .Select(x => new
                    {
                        idTbl_AssetList = x.IdTblAssetList,
                        Date = x.Date,
                        Machinecode = x.Machinecode,
                        Machinetype = x.Machinetype,
                        Serialnumber = x.Serialnumber,
                        Brand = x.Brand,
                        Assetlocation = x.Assetlocation,
                        PersonnelNo = x.PersonnelNo,
                        Status = x.Status,
                        Remarks = x.Remarks
                    }).ToList();
            }
        }

        /// <summary>
        /// The using declaration keeps the context open until the method returns, after
        /// FirstOrDefault has already executed the query.
        /// </summary>
        public static AssetModel GetAssetEditView(int id)
        {
            using var db = new SYLALIN_DB_RL_SystemContext();
            return AssetListByAssetID(db, id);
        }

        public static string SaveAsset(AssetModel model, string isChanged)
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                // AsNoTracking loads the row detached, which is why the update branch must attach
                // it by setting its state to Modified.
                var resultExist = db.Tbl_AssetList.Where(x => x.IdTblAssetList == model.idTbl_AssetList)
                                        .AsNoTracking().FirstOrDefault();
                // Existence is decided only by id. For example, a model id of 0, when no row has
                // id 0, falls to the insert branch and returns "Saved".
                if (resultExist != null)
                {
                    resultExist.IdTblAssetList = model.idTbl_AssetList;
                    resultExist.Date = model.Date;
                    resultExist.Machinecode = model.Machinecode;
                    resultExist.Machinetype = model.Machinetype;
                    resultExist.Serialnumber = model.Serialnumber;
                    resultExist.Brand = model.Brand;
                    resultExist.Assetlocation = model.Assetlocation;
                    resultExist.PersonnelNo = model.PersonnelNo;
                    resultExist.Status = model.Status;
                    resultExist.Remarks = model.Remarks;
                    // Setting the state to Modified attaches the detached row and marks every
                    // non-key column as changed. SaveChanges then writes all fields from model,
                    // including any nulls.
                    db.Entry(resultExist).State = EntityState.Modified;
                    db.SaveChanges();

                    return "Updated";
                }
                else
                {
                    var query = new Tbl_AssetList
                    {
                        IdTblAssetList = model.idTbl_AssetList,
                        Date = model.Date,
                        Machinecode = model.Machinecode,
                        Machinetype = model.Machinetype,
                        Serialnumber = model.Serialnumber,
                        Brand = model.Brand,
                        Assetlocation = model.Assetlocation,
                        PersonnelNo = model.PersonnelNo,
                        Status = model.Status,
                        Remarks = model.Remarks
                    };
                    db.Add(query);
                    db.SaveChanges();

                    return "Saved";
                }
            }
        }

        public static string DeleteAsset(int id)
        {
            using var db = new SYLALIN_DB_RL_SystemContext();
            // Looking the row up first means a missing id returns "Does Not Exist" without calling
            // the procedure.
            var res = AssetListByAssetID(db, id);
            if (res != null)
            {
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@id", id);
                // @result is an nvarchar(50) output the procedure can fill. It is not read here,
                // so the returned string depends only on the lookup.
                parameters[1] = new SqlParameter("@result", SqlDbType.NVarChar, 50);
                parameters[1].Direction = ParameterDirection.Output;
                // ExecuteSqlRaw binds the parameter objects to @id and @result in the SQL text,
                // and out lets the procedure write @result back.
                db.Database.ExecuteSqlRaw("EXEC [dbo].SP_Tbl_AsetList_Delete @id, @result out", parameters);
                return "Deleted";
            }
            return "Does Not Exist";
        }

        /// <summary>
        /// Reads the machine code for id and sets the requested height and width on a
        /// BarcodeWriterSvg configured for QR_CODE. It then encodes that code into a BitMatrix.
        /// </summary>
        public static BitMatrix QRCode(int id, int height, int width)
        {
            using var db = new SYLALIN_DB_RL_SystemContext();

            string? machinecode = db.Tbl_AssetList.Where(model => model.IdTblAssetList == id).Select(result => result.Machinecode).FirstOrDefault();

            var writer = new BarcodeWriterSvg
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions
                {
                    Height = height,
                    Width = width
                }
            };

            // Returns null instead of a matrix when no row has this id or its machine code is null
            // or empty, so callers must check for null before rendering.
            return string.IsNullOrEmpty(machinecode) ? null : writer.Encode(machinecode);
        }

        /// <summary>
        /// Returns the same column projection as GetAssetList, also materialized with ToList before
        /// the context closes.
        /// </summary>
        public static object Tbl_AssetList()
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                return db.Tbl_AssetList.Select(x => new
                {
                    idTbl_AssetList = x.IdTblAssetList,
                    Date = x.Date,
                    Machinecode = x.Machinecode,
                    Machinetype = x.Machinetype,
                    Serialnumber = x.Serialnumber,
                    Brand = x.Brand,
                    Assetlocation = x.Assetlocation,
                    PersonnelNo = x.PersonnelNo,
                    Status = x.Status,
                    Remarks = x.Remarks
                }).ToList();
            }
        }

        /// <summary>
        /// Lists every machine code in the order the database sorts the Date column. Rows with null
        /// codes and duplicate codes are all kept.
        /// </summary>
        public static List<string> GetMachineCode()
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                return db.Tbl_AssetList
                    .OrderBy(x => x.Date)
                    .Select(x => x.Machinecode)
                    .ToList();
            }
        }

        
        public static string EditablePopUpSave(int id)
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                var resultExist = db.Tbl_AssetList.Where(x => x.IdTblAssetList == id)
                                        .AsNoTracking().FirstOrDefault();

                // A row already present for id returns "Exist", and nothing is written.
                if (resultExist != null)
                {
                    return "Exist";
                }
                else
                {
                    // The new Tbl_AssetList has none of its properties assigned, so the stored row
                    // takes default values rather than anything derived from id.
                    Tbl_AssetList tblAssetList = new Tbl_AssetList();

                    db.Add(tblAssetList);
                    db.SaveChanges();

                    return "Success";
                }
            }
        }

        public static string EditablePopUpUpdate(int id)
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                var resultExist = db.Tbl_AssetList.Where(x => x.IdTblAssetList == id)
                                        .AsNoTracking().FirstOrDefault();

                if (resultExist != null)
                {
                    // The row is attached as Modified with the values it was just read with, so
                    // SaveChanges writes those same values back.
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

        public static string DiscardAsset(int id)
        {
            using (var db = new SYLALIN_DB_RL_SystemContext())
            {
                var resultExist = db.Tbl_AssetList.Where(x => x.IdTblAssetList == id)
                .AsNoTracking().FirstOrDefault();
                // Discarding runs the same delete procedure as DeleteAsset. Only the existence
                // query and the "Discarded" result differ.
                if (resultExist != null)
                {
                    SqlParameter[] parameters = new SqlParameter[2];
                    parameters[0] = new SqlParameter("@id", id);
                    parameters[1] = new SqlParameter("@result", SqlDbType.NVarChar, 50);
                    parameters[1].Direction = ParameterDirection.Output;
                    db.Database.ExecuteSqlRaw("EXEC [dbo].SP_Tbl_AsetList_Delete @id, @result out", parameters);
                    return "Discarded";
                }
                return "Does Not Exist";
            }
        }
    }

}
