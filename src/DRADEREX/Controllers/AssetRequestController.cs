/*
 * Exposes asset-request actions to the browser by passing each call straight to the static methods
 * of AssetRequestModel. Each of those methods opens its own database context, so the controller
 * holds no state between requests. The list goes out as JSON, the edit view gets one record model,
 * and the save, delete, discard and pop-up actions return the model's status string unchanged. Two
 * further actions report values read from ActiveSessionInfo.
 */
using DRADEREX.Data;
using DRADEREX.Models;
using Microsoft.AspNetCore.Mvc;

namespace DRADEREX.Controllers
{
    public class AssetRequestController : Controller
    {
        //-------------------------------------------------------------
        //Description : This method returns the main view
        public IActionResult Index()
        {
            return View();
        }

        //-------------------------------------------------------------
        //Description : This method call the Main Form List
        public IActionResult GetAssetRequestList()
        {
            // The response body has the shape {"data": [...]}, with one element per request row;
            // an empty table gives {"data": []}.
            return Json(new { data = AssetRequestModel.GetAssetRequestList() });
        }

        //-------------------------------------------------------------
        //Description : This method is for getting and updating data
        public IActionResult GetAssetRequestEditView(int id)
        {
            // When no request has this id, the lookup yields null and the view receives a null
            // model.
            return View(AssetRequestModel.GetAssetRequestEditView(id));
        }

        public string SaveAssetRequest(AssetRequestModel model, string isChanged)
        {
            // Returns "Updated" when a row with the model's id exists; otherwise it inserts the
            // row and returns "Saved". isChanged is passed on exactly as received.
            return AssetRequestModel.SaveAssetRequest(model, isChanged);
        }

        //-------------------------------------------------------------
        //Description : This method is for Editable Pop Ups in inserting data
        public string EditablePopUpSave(int id)
        {
            return AssetRequestModel.EditablePopUpSave(id);
        }

        //-------------------------------------------------------------
        //Description : This method is for Editable Pop Ups in updating data
        public string EditablePopUpUpdate(int id)
        {
            return AssetRequestModel.EditablePopUpUpdate(id);
        }

        //-------------------------------------------------------------
        //Description : This method is for discarding data
        public string DiscardAssetRequest(int id)
        {
            return AssetRequestModel.DiscardAssetRequest(id);
        }

        //-------------------------------------------------------------
        //Description : This method is for deleting data
        public string DeleteAssetRequest(int id)
        {
            return AssetRequestModel.DeleteAssetRequest(id);
        }

        public string EmployeeNo()
        {
            // The value returned is ActiveSessionInfo.Position, sent as plain text.
            return ActiveSessionInfo.Position;
        }

        public string IsAdmin()
        {
            // The flag goes out as the text "Yes" or "No", not as a boolean. It stays "No" unless
            // IsAdministrator is true.
            string isAdmin = "No";

            if (ActiveSessionInfo.IsAdministrator)
                isAdmin = "Yes";

            return isAdmin;
        }
    }
}
