/*
 * Handles asset listing, editing, saving and deletion by delegating to static AssetModel methods,
 * and renders an asset's QR code as a PNG. The QR action converts the BitMatrix from AssetModel
 * into ZXing pixel data, copies it into a locked 32-bit bitmap, and encodes that bitmap as PNG
 * bytes. Small helpers return today's date and the session user name.
 */
using DRADEREX.Data;
using DRADEREX.Models;
using Microsoft.AspNetCore.Mvc;
using ZXing.Common;

namespace DRADEREX.Controllers
{
    public partial class AssetController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }

        public IActionResult GetAssetList()
        {
            // The list is wrapped in an object under the key data.
            return Json(new { data = AssetModel.GetAssetList() });
        }

        public IActionResult GetAsssetEditView(int id)
        {
            return View(AssetModel.GetAssetEditView(id));
        }

        public string SaveAsset(AssetModel model, string isChanged)
        {
            // isChanged is passed through unchanged; AssetModel decides what it means.
            return AssetModel.SaveAsset(model, isChanged);
        }

        public string EditablePopUpSave(int id)
        {
            return AssetModel.EditablePopUpSave(id);
        }

        public string EditablePopUpUpdate(int id)
        {
            return AssetModel.EditablePopUpUpdate(id);
        }

        public string DiscardAsset(int id)
        {
            return AssetModel.DiscardAsset(id);
        }

        public string DeleteAsset(int id)
        {
            return AssetModel.DeleteAsset(id);
        }

        public IActionResult DownloadQRCode(int id)
        {
            // Width and height must match both the matrix request and the bitmap, because the
            // pixel copy below assumes equal sizes.
            int height = 300;
            int width = 300;
            BitMatrix bitMatrix = DRADEREX.Models.AssetModel.QRCode(id, height, width);
            if (bitMatrix == null)
            {
                return NotFound();
            }
            // ZXing pixel data holds 4 bytes per pixel, so 300 by 300 gives 360000 bytes, exactly
            // the 32-bit bitmap's buffer.
            var bytes = new ZXing.BarcodeWriterPixelData().Write(bitMatrix).Pixels;
            using System.Drawing.Bitmap pngPayload = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            var bitmapData = pngPayload.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);

            try
            {
                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, bitmapData.Scan0, bytes.Length);
            }
            finally
            {
                // Unlocking in finally releases the bitmap even if the copy throws, so Save can
                // run afterward.
                pngPayload.UnlockBits(bitmapData);
            }

            using (var stream = new MemoryStream())
            {
                pngPayload.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                // ToArray copies the PNG bytes out before the stream is disposed.
                return File(stream.ToArray(), "image/png");
            }
        }

        public List<string> GetMachineCode()
        {
            return AssetModel.GetMachineCode();
        }

        public string DateToday()
        {
            DateTime today = DateTime.Now;
            // Uses the server's local time, formatted as a four-digit year, month and day.
            return today.ToString("yyyy-MM-dd");
        }

        public string LoginUsername()
        {
            return ActiveSessionInfo.Username;
        }

    }

}
