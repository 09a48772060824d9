/*
 * Serves the asset-management screens as an MVC controller that reads and writes assets, purchase
 * orders, requisitions, approvals and damage reports through the injected API repository
 * interfaces. Nearly every action first calls identityApiRepository.Permit. When that call
 * refuses, most write actions return the JSON string "No Access", while data loads set
 * TempData["Info"] and redirect to Asset/Index. Write actions stamp status text, the current user
 * id and timestamps onto the object before handing it to a repository. Several then add a
 * transaction-log entry or send a notification email chosen by status. Requisitions and approvals
 * move through status strings, and updating an approval writes a Completed or NotApproved status
 * back to the requisition it references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRADEREX.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using DRADEREX.Models.AssetViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using System.Threading.Tasks;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Net.Mail;

namespace DRADEREX.Controllers
{
	[Authorize(Roles = "SuperAdmin,Admin,IT,Marketing,User")]
	public partial class AssetController : Controller
	{
		/// <summary>
		/// The constructor fills these fields and no code here reassigns them, so every action in
		/// both parts of the controller uses the same instances.
		/// </summary>
		IIdentityApiRepository identityApiRepository;
		ITicketApiRepository ticketApiRepository;
		IAssetApiRepository assetApiRepository;
		IAssetRequestApiRepository assetRequestApiRepository;
		IAssetApprovalApiRepository assetApprovalApiRepository;
		/// <summary>
		/// Used only to read WebRootPath when an uploaded file is saved under the web root.
		/// </summary>
		IWebHostEnvironment webHostEnvironment;
		/// <summary>
		/// Stores each injected dependency as it is passed, with no null checks.
		/// </summary>
		public AssetController(IIdentityApiRepository _identityApiRepository, ITicketApiRepository _ticketApiRepository, IAssetApiRepository _assetApiRepository, IAssetRequestApiRepository _assetRequestApiRepository, IAssetApprovalApiRepository _assetApprovalApiRepository, IWebHostEnvironment _WebHostEnvironment)
		{
			identityApiRepository = _identityApiRepository;
			ticketApiRepository = _ticketApiRepository;
			assetApiRepository = _assetApiRepository;
			assetRequestApiRepository = _assetRequestApiRepository;
			assetApprovalApiRepository = _assetApprovalApiRepository;
			webHostEnvironment = _WebHostEnvironment;
		}


		/// <summary>
		/// Each repository call is awaited in turn, so the open tickets and the seven status counts
		/// are fetched one after another rather than in parallel.
		/// </summary>
		public async Task<ActionResult> Index()
		{
			AssetIndexViewModel indexVm = new AssetIndexViewModel
			{
				Tickets = await ticketApiRepository.GetTicketOpen(),
				Working=await assetApiRepository.GetCountWorking(),
				Damaged= await assetApiRepository.GetCountDamaged(),
				UnderRepair= await assetApiRepository.GetCountUnderRepair(),
				Sold= await assetApiRepository.GetCountSold(),
				Liquidated= await assetApiRepository.GetCountLiquidated(),
				Dead=await assetApiRepository.GetCountDead(),
				Others= await assetApiRepository.GetCountOther(),
			};
			return View(indexVm);
		}

		public async Task<ActionResult> AssetData()
		{
			// On refusal this JSON endpoint answers with a redirect and leaves the message in
			// TempData for the next request to read.
			var permission = identityApiRepository.Permit(10, 3);//can create asset view
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			// Returns the asset list together with the purchase-order, type and status lookup
			// lists in a single JSON response.
			AssetViewModel vm = new AssetViewModel
			{
				Includes = (IEnumerable<Tran_Asset_Master_DRADEREX>)await assetApiRepository.GetListAsync(),
				PurchaseOrders = await assetApiRepository.GetPoList(),
				AssetTypes = await assetApiRepository.GetAssetTypeList(),
				AssetStatuses = await assetApiRepository.GetAssetStatusList(),

			};
			return Json(vm);
		}
		public async Task<ActionResult> AssetTableData()
		{
			var permission = identityApiRepository.Permit(10, 3);//can create asset view
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			// Holds the same assets as AssetData, and adds company, category and stock-status
			// lookups alongside the type and status lists.
			AssetListViewModel vm = new AssetListViewModel
			{
				Assets = await assetApiRepository.GetListAsync(),
				AssetTypes = await assetApiRepository.GetAssetTypeList(),
				AssetStatuses = await assetApiRepository.GetAssetStatusList(),
				Companies = await assetApiRepository.CompanyNameList(),
				AssetCategories = await assetApiRepository.AssetCategoryList(),
				StockStatuses = await assetApiRepository.AssetStatusList(),


			};
			return Json(vm);
		}

		[HttpGet]
		public async Task<ActionResult> AssetView()
		{
			// The page action itself makes no Permit check; the view model comes entirely from
			// Initializer.GetAssetData.
			var vm = await Initializer.GetAssetData();
			return View(vm);
		}


		[HttpPost]
		public async Task<ActionResult> AssetAdd(AssetCRUDViewModel Obj)
		{
			// Uses the same Permit(10, 1) check as AddAssetRequisition and the other create
			// actions; when refused, nothing is saved and the client gets "No Access".
			var permission = identityApiRepository.Permit(10, 1);//can create asset view
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// The optional image arrives in the multipart form under the key SelectedFile. Without
			// it, Name stays null and the asset is saved with no Photo.
			var img = Request.Form.Files["SelectedFile"];
			string Name = null;
			if (img != null)
			{
				var extension = Path.GetExtension(img.FileName).ToLowerInvariant();
				// Only the extension is checked, after lower-casing, so "PIC.JPG" passes as
				// ".jpg". Any other extension ends the request before anything is written or
				// saved.
				if (!new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" }.Contains(extension))
				{
					return Json("Invalid File");
				}
				string WebRootPath = webHostEnvironment.WebRootPath;
				string ServerMapPath = WebRootPath + "\\Content\\Image\\assetPic\\";
				// The stored name is a new GUID plus the checked extension, so the client's file
				// name is dropped and two uploads never overwrite each other.
				Name = Guid.NewGuid() + extension;
				// The using declaration disposes the stream when this if block ends, after
				// CopyToAsync has finished writing the file.
				string MapPath1 = ServerMapPath + Name; using var stream = new FileStream(MapPath1, FileMode.Create);
				await img.CopyToAsync(stream);
				
			}
			// Builds the entity field by field from the view model instead of saving the bound
			// object. Quantity is fixed at 1, so each call records exactly one unit.
			Tran_Asset_Master_DRADEREX Tran_Asset_Master_DRADEREX1 = new Tran_Asset_Master_DRADEREX();
			Tran_Asset_Master_DRADEREX1.AssetId = Obj.AssetId;
			Tran_Asset_Master_DRADEREX1.AssetModelNo = Obj.AssetModelNo;
			Tran_Asset_Master_DRADEREX1.Description = Obj.Description;
			Tran_Asset_Master_DRADEREX1.Name = Obj.Name;
			Tran_Asset_Master_DRADEREX1.UnitPrice = Obj.UnitPrice;
			Tran_Asset_Master_DRADEREX1.Quantity = 1;
			Tran_Asset_Master_DRADEREX1.Unit = Obj.Unit;
			Tran_Asset_Master_DRADEREX1.PurchaseOrderId = Obj.PurchaseOrderId;
			Tran_Asset_Master_DRADEREX1.LocationArea = Obj.LocationArea;
			Tran_Asset_Master_DRADEREX1.AssetTypeId = Obj.AssetTypeId;
			Tran_Asset_Master_DRADEREX1.AssetStatus = Obj.AssetStatus;
			Tran_Asset_Master_DRADEREX1.Area = Obj.Area;
			Tran_Asset_Master_DRADEREX1.SubArea = Obj.SubArea;
			Tran_Asset_Master_DRADEREX1.Category = Obj.Category;
			Tran_Asset_Master_DRADEREX1.SubCategory = Obj.SubCategory;
			Tran_Asset_Master_DRADEREX1.Supplier = Obj.Supplier;
			Tran_Asset_Master_DRADEREX1.Company = Obj.Company;
			Tran_Asset_Master_DRADEREX1.Department = Obj.Department;
			Tran_Asset_Master_DRADEREX1.SubDepartment = Obj.SubDepartment;
			Tran_Asset_Master_DRADEREX1.SubDepartment = Obj.SubDepartment;
			// A null value becomes DateTime.MinValue here instead of failing.
			Tran_Asset_Master_DRADEREX1.DateOfManufacture = Convert.ToDateTime(Obj.DateOfManufacture);
			Tran_Asset_Master_DRADEREX1.YearOfValuation = Obj.YearOfValuation;
			Tran_Asset_Master_DRADEREX1.WarranetyInMonth = Obj.WarranetyInMonth;
			Tran_Asset_Master_DRADEREX1.DepreciationInMonth = Obj.DepreciationInMonth;
			Tran_Asset_Master_DRADEREX1.Location = Obj.Location;
			// Holds only the generated file name, or null when no image was sent; the folder path
			// is rebuilt from WebRootPath when needed.
			Tran_Asset_Master_DRADEREX1.Photo = Name;
			
			Tran_Asset_Master_DRADEREX1.Note = Obj.Note;
			Tran_Asset_Master_DRADEREX1.Other = Obj.Other;
			Tran_Asset_Master_DRADEREX1.StockStatus = Obj.StockStatus;
			// The form's AssignEmployeeId becomes the asset's EmployeeId.
			Tran_Asset_Master_DRADEREX1.EmployeeId = Obj.AssignEmployeeId;
		
		// The log entry below is written whatever the create call returned, and the client
		// receives the create result rather than the log result.
		var result = await assetApiRepository.CreateAssetMaster(Tran_Asset_Master_DRADEREX1);
			Tran_DRADEREX_Transaction_Log log = new Tran_DRADEREX_Transaction_Log();
			// The AssetId doubles as the log's Barcode value, and the asset's Note becomes the log
			// description.
			log.AssetId = Tran_Asset_Master_DRADEREX1.AssetId;
			log.Description = Tran_Asset_Master_DRADEREX1.Note;
			log.Type = "Issue";
			log.UserId = identityApiRepository.GetCurrentUserId();
			log.Barcode = Tran_Asset_Master_DRADEREX1.AssetId;

			// DoTime and TimeStamp read the local server clock separately, so they can differ by a
			// few ticks.
			log.DoTime = DateTime.Now;
			log.TimeStamp = DateTime.Now;

			var resultlog = await assetApiRepository.Transaction_Log(log);
			return Json(result);
		}

		[HttpPut]
		public async Task<ActionResult> AssignEmployee(Tran_Asset_Master_DRADEREX Tran_Asset_Master_DRADEREX1) 
		{
			var permission = identityApiRepository.Permit(10, 2);
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// Only AssetId, Remarks and EmployeeId from the bound entity reach AssignEmp. The
			// client always receives 0, whatever the repository returned.
			var result = await assetApiRepository.AssignEmp(Tran_Asset_Master_DRADEREX1.AssetId, Tran_Asset_Master_DRADEREX1.Remarks, Tran_Asset_Master_DRADEREX1.EmployeeId);
			return Json(0);
		}

		[HttpPut]
		public async Task<ActionResult> AssetUpdate(Tran_Asset_Master_DRADEREX Obj)
		{
			var permission = identityApiRepository.Permit(10, 2);
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// The bound entity goes to the repository exactly as the client posted it, with no
			// fields stamped here.
			var result = await assetApiRepository.UpdateAssetMaster(Obj);
			return Json(result);
		}
		public async Task<ActionResult> Get(string id)
		{
			// Guarded by the same Permit(10, 2) check as AssetUpdate. Unlike the data loads, a
			// refusal here returns JSON instead of redirecting.
			var permission = identityApiRepository.Permit(10, 2);
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			var result = await assetApiRepository.AssetInfo(id);
			// These anonymous property names become the keys of the JSON object: the asset record
			// plus the type and status lookups.
			var assetMeta = new
			{
				assets = result,
				AssetTypes = await assetApiRepository.GetAssetTypeList(),
				AssetStatus = await assetApiRepository.GetAssetStatusList(),
			};
			return Json(assetMeta);
		}

		public async Task<ActionResult> GetLog(string id)
		{
			// Uses the same Permit(10, 1) check as AssetAdd, not the (10, 3) check used by the
			// other read actions.
			var permission = identityApiRepository.Permit(10, 1);
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			return Json(await assetApiRepository.GetAssetLogs(id));
		}
		[HttpDelete]
		public async Task<ActionResult> DeleteAsset(string id)
		{
			var permission = identityApiRepository.Permit(10, 4);
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// Returns the repository's delete result as JSON; no transaction-log entry is written
			// for a deletion.
			var result = await assetApiRepository.Delete(id);
			return Json(result);
		}



		////PO Section
		public async Task<ActionResult> PoData()
		{
			// Purchase-order actions are checked with first argument 13, and the second argument
			// varies by action in the same way as for assets.
			var permission = identityApiRepository.Permit(13, 3);
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			// Pairs the purchase-order list with the PO type lookup used by the PO form.
			AssetPoViewModel vm = new AssetPoViewModel
			{
				PO = await assetApiRepository.GetPoList(),
				PoTypeLists = await assetApiRepository.GetPoTypeList()
			};
			return Json(vm);
		}


		[HttpGet]
		public async Task<ActionResult> PoView()
		{
			var poVm = await Initializer.GetPoData();
			// Seeds the form with the PurchaseOrderId of the last listed order. When the list is
			// empty, LastOrDefault gives null and the Initializer's own value is kept.
			poVm.PurchaseOrder.PurchaseOrderId = poVm.PurchaseOrders.LastOrDefault()?.PurchaseOrderId ?? poVm.PurchaseOrder.PurchaseOrderId;
			// The expected delivery date defaults to the current server time until the user
			// changes it.
			poVm.PurchaseOrder.ExpectedDeliveryDate = DateTime.Now;

			return View(poVm);
		}
		[HttpPost]
		public async Task<ActionResult> AddPo(Tran_DRADEREX_PurchaseOrder Obj)
		{
			var permission = identityApiRepository.Permit(13, 1);//can create PO View
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// Copies only the client-editable fields into a new order. PurchaseOrderDate is
			// stamped with now and Status is forced to "New", so any client values for these two
			// are ignored.
			Tran_DRADEREX_PurchaseOrder Tran_DRADEREX_PurchaseOrder1 = new Tran_DRADEREX_PurchaseOrder();
			Tran_DRADEREX_PurchaseOrder1.PurchaseOrderId = Obj.PurchaseOrderId;
			Tran_DRADEREX_PurchaseOrder1.PurchaseOrderDate = DateTime.Now;
			Tran_DRADEREX_PurchaseOrder1.PoDescription = Obj.PoDescription;
			Tran_DRADEREX_PurchaseOrder1.Remarks = Obj.Remarks;
			Tran_DRADEREX_PurchaseOrder1.PoTypeId = Obj.PoTypeId;
			Tran_DRADEREX_PurchaseOrder1.Status = "New";
			Tran_DRADEREX_PurchaseOrder1.ForCompany = Obj.ForCompany;
			Tran_DRADEREX_PurchaseOrder1.TermsOfPayment = Obj.TermsOfPayment;
			Tran_DRADEREX_PurchaseOrder1.ExpectedDeliveryDate = Obj.ExpectedDeliveryDate;
			var result = await assetApiRepository.CreatePurchaseOrderAsync(Tran_DRADEREX_PurchaseOrder1);
			return Json(result);
		}
		[HttpPut]
		public async Task<ActionResult> UpdatePo(Tran_DRADEREX_PurchaseOrder Obj)
		{
			var permission = identityApiRepository.Permit(13, 2);//can edit PO View
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// Unlike AddPo, the update passes the bound order unchanged, so Status and
			// PurchaseOrderDate come from the client.
			var result = await assetApiRepository.UpdatePurchaseOrderAsync(Obj);
			return Json(result);
		}
		public async Task<ActionResult> GetPo(string id)
		{
			var permission = identityApiRepository.Permit(13, 3);//can view PO View
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			var result = await assetApiRepository.PoInformation(id);
			return Json(result);
		}

		[HttpDelete]
		public async Task<ActionResult> PoDelete(string id)
		{
			// Unlike DeleteAsset and DeleteAssetRequisition, a refusal here redirects with a
			// TempData message instead of returning "No Access" as JSON.
			var permission = identityApiRepository.Permit(13, 4);//can delete PO View
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			var result = await assetApiRepository.DeletePurchaseOrder(id);
			return Json(result);
		}



		////AssetRequisition
		public async Task<ActionResult> AssetRequisitionData()
		{
			var permission = identityApiRepository.Permit(10, 3);//can create asset view
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			// Nests a line view model holding departments and the two employee lists that
			// GetEmployee returns for the role names "Approver" and "Verifier".
			AssetRequistionViewModel vm = new AssetRequistionViewModel 
			{ 
				AssetRequisitions = await assetApiRepository.GetRequisitionList(),
                AssetRequisitionLineViewModel = new AssetRequisitionLineViewModel()
                {
                    Departments = await identityApiRepository.GetDepartment(),
                    Approver = await assetRequestApiRepository.GetEmployee("Approver"),
                    Verifier = await assetRequestApiRepository.GetEmployee("Verifier"),
                }
			};
			return Json(vm);
		}

		[HttpGet]
		public async Task<ActionResult> AssetRequisitionView()
		{
			// No Permit check runs before the new blank requisition is built for the page.
			var dataVm = await assetRequestApiRepository.GetNewRequisition();
			return View(dataVm);
		}
		[HttpPost]
		public async Task<ActionResult> AddAssetRequisition(AssetRequisition Obj)
		{
			var permission = identityApiRepository.Permit(10, 1);//can create asset view
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// Every new requisition starts at "Waiting for Approval" with StatusId 1, so SendEmail
			// below always takes its approver branch for it.
			Obj.Status = "Waiting for Approval";
			Obj.StatusId = 1;
			Obj.RequestDate = DateTime.Now;
			Obj.Unit = "";
			Obj.ActionBy = identityApiRepository.GetCurrentUserId();
			Obj.BranchId = 1;
			// Url1 is built before saving, from the Id the client sent, so Id must hold an integer
			// string; for example, "42" yields a link ending in /Edit/42. A null Id throws
			// ArgumentNullException and a non-numeric one throws FormatException.
			Obj.Url1 = "/DRADEREXAssetRequisition/DRADEREXAssetRequisition/Edit/" + int.Parse(Obj.Id);
			var result = await assetRequestApiRepository.CreateAssetRequisitions(Obj);
			// Id is replaced with the repository's result before emailing, so both the email and
			// the JSON carry the saved id.
			Obj.Id = result;
			await SendEmail(Obj);
			return Json(result);
		}
		[HttpPut]
		public async Task<ActionResult> AssetRequisitionUpdate(AssetRequisition Obj)
		{
			var permission = identityApiRepository.Permit(10, 2);///can create asset view
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// Title must not be null. Both substring checks run in order and are case-sensitive,
			// so a title matching both ends at "Waiting for Approval" because the second
			// assignment wins. A title matching neither keeps the client's Status and Url1.
			if (Obj.Title.Contains("perority"))
			{
				Obj.Status = "Waiting for Verifier";
				Obj.StatusId = 1;
				Obj.Url1 = "/DRADEREXAssetRequisition/DRADEREXAssetRequisition/Edit/" + int.Parse(Obj.Id);
			}
			if (Obj.Title.Contains("erifi"))
			{
				Obj.Status = "Waiting for Approval";
				Obj.StatusId = 1;
				Obj.Url1 = "/DRADEREXAssetRequisition/DRADEREXAssetRequisition/Edit/" + int.Parse(Obj.Id);
			}
			var result = await assetRequestApiRepository.UpdateAssetRequisitions(Obj);
			// SendEmail chooses recipients from the final Status, so the title checks above decide
			// who is notified.
			await SendEmail(Obj);
			return Json(result);
		}
		[HttpDelete]
		public async Task<ActionResult> DeleteAssetRequisition(int id)
		{
			var permission = identityApiRepository.Permit(10, 4);//can create asset view
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// Takes an int id, while the asset and PO deletes take a string; the repository result
			// is returned as is.
			var result = await assetRequestApiRepository.DeleteAssetRequisition(id);
			return Json(result);
		}

		public async Task<ActionResult> Status(string id)
		{
			// No Permit check runs here; the status information for the id is returned directly.
			var result = await assetRequestApiRepository.StatusInformation(id);
			return Json(result);
		}
		public async Task<ActionResult> AssetRequestInformation(int id)
		{
			var permission = identityApiRepository.Permit(10, 3);//can create asset view
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			// result must not be null, because its Id is read on the next line.
			var result = await assetRequestApiRepository.AssetRequisitionInformation(id);
			var Id = result.Id;
			GettingBarcode getting = new GettingBarcode();
			// The value GenerateBarcode returns for the label "AssetRequisition" and the record's
			// Id is sent alongside the record under the Barcode key.
			var img = getting.GenerateBarcode("AssetRequisition", Id);
			var data = new
			{
				Information = result,
				Barcode = img
			};
			return Json(data);
		}






		////AssetRequestData
		public async Task<ActionResult> AssetRequestData()
		{
			var permission =identityApiRepository.Permit(10, 3);//can create asset view
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			// Combines the requisition status collection from the request repository with the
			// requests and requisition list from the asset repository.
			var vm = new AssetRequestIndexViewModel
			{
				AssetRequisitionsCollection = await assetRequestApiRepository.StatusCollection(),
				Information = await assetApiRepository.GetAssetReq(),
				AssetRequisitionList = await assetApiRepository.GetRequisitionList()
			};
			return Json(vm);
		}


		[HttpGet]
		public async Task<ActionResult> EmpInfo(string id)
		{
			// No Permit check runs; only the Employee part of the view model is serialized back.
			AssetEmployeeViewModel vm = new AssetEmployeeViewModel
			{
				Employee = await assetRequestApiRepository.GetEmp(id),
				AssetRequisitions = await assetRequestApiRepository.GetAssetRequisition(id)
			};
			var employee = vm.Employee;
			return Json(employee);
		}

		////AssetApproval Data

		public async Task<ActionResult> ApprovalData()
		{
			// Approval actions use first argument 12 in their Permit checks.
			var permission = identityApiRepository.Permit(12, 3);//can create asset view
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			var vm = new AssetAprrovalViewModel 
			{
				Approvals = await assetApprovalApiRepository.GetListApproval(),
				Initiator = await assetApprovalApiRepository.GetInitiator()
			};
		
			return Json(vm);
		}
		[HttpGet]
		public async Task<ActionResult> AssetApprovalView()
		{
			var dataVm = await assetApprovalApiRepository.GetNewApproval();
			// The view gets an anonymous model holding all assets, the initiators and the new
			// approvals.
			var info = new
			{
				Assets = await assetApiRepository.GetList(),
				Initiator = await assetApprovalApiRepository.GetInitiator(),
				AssetApprovals = await assetApprovalApiRepository.NewAssetApprovals()
			};
			return View(info);
		}

		[HttpPost]
		public async Task<ActionResult> AddApproval(DRADEREX_AssetApproval Obj)
		{
			var permission = identityApiRepository.Permit(12, 1);//can create asset view
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			var empNew = Obj.AssignedToEmpId;
			var currentUser = identityApiRepository.GetCurrentUserId();
			// The current user must map to an employee record, because AssignedByDept is read from
			// its department without a null check.
			var employee = await assetApiRepository.GetEmployee(currentUser);
			Obj.AssignedByDept = employee.Employee.DeptId;
			// Only approvals whose ApprovalBy is "Person" are stored. For any other value, the
			// object comes back with just AssignedByDept filled in and nothing is saved.
			if (Obj.ApprovalBy == "Person")
			{
				
				var asset = await assetApiRepository.AssetInfo(Obj.AssetId);

				Obj.IssuedByMessage = "Issued To Employee";
				Obj.PreviousDesignationId = employee.Employee.DesignationId;
				Obj.PreviousDepartmentId = employee.Employee.DeptId;
				// The Previous* fields record the asset's current holder, read through AssetInfo,
				// and the asset must have an Employee or these reads throw.
				Obj.PreviousAssignedToEmpId = asset.EmployeeId;
				Obj.PreviousDepartmentId = asset.Tran_Asset_Master_DRADEREX.Employee.DeptId;
				Obj.PreviousDesignationId = asset.Tran_Asset_Master_DRADEREX.Employee.DesignationId;
				// A new person approval always starts at "Waiting for Approval".
				Obj.Status = "Waiting for Approval";
				var employeeDetails = await assetApiRepository.GetEmployee(Obj.AssignedToEmpId);
				
				var result = await assetApprovalApiRepository.CreateAssetApproval(Obj);
			}
			// The client gets the filled-in approval object rather than the repository's result.
			return Json(Obj);
		}
		[HttpPut]
		public async Task<ActionResult> ApprovalUpdate(DRADEREX_AssetApproval Obj)
		{
			var permission = identityApiRepository.Permit(12, 2);//can edit asset view
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}

			var info = identityApiRepository.GetCurrentUserId();
			// The approver is always the current user and the approval time is always now,
			// whatever the client sent.
			Obj.ApprovedBy = info;
			Obj.ApprovedAt = DateTime.Now;
			var data = await assetApprovalApiRepository.AssetApprovalInformation(Obj.Id);
			// Only "Approved" reassigns the asset to AssignedToEmpId and logs the issue, and both
			// happen before the approval row itself is updated.
			if(Obj.Status == "Approved")
            {
				await assetApiRepository.AssignEmp(Obj.AssetId, "Asset has been issued to" + " " + Obj.AssignedToEmpId, Obj.AssignedToEmpId);
				Tran_DRADEREX_Transaction_Log log = new Tran_DRADEREX_Transaction_Log();
				log.AssetId = Obj.AssetId;
				// For example, IssuedByMessage "Issued To Employee" and AssignedToEmpId "E7" give
				// the description "Asset has been Issued To Employee E7". Here Barcode holds the
				// employee id, unlike AssetAdd where it holds the AssetId.
				log.Description = "Asset has been " + Obj.IssuedByMessage + " " + Obj.AssignedToEmpId;
				log.Type = "Asset Issued";
				log.UserId = identityApiRepository.GetCurrentUserId();
				log.Barcode = Obj.AssignedToEmpId;
				log.DoTime = DateTime.Now;
				log.TimeStamp = DateTime.Now;

				var resultlog = await assetApiRepository.Transaction_Log(log);
			}
			// Both outcome messages are prepared on every update, whatever the status.
			Obj.MessageAccepted = "Asset has been " + Obj.IssuedByMessage + " " + Obj.AssignedToEmpId + " and " + "Accepted By " + Obj.AssignedToEmpId;
			Obj.MessageNotAccepted = "Asset has been " + Obj.IssuedByMessage + " " + Obj.AssignedToEmpId + " and " + "Not Accepted By " + Obj.AssignedToEmpId;
			var result = await assetApprovalApiRepository.AssetApprovalUpdate(Obj);
			// Re-reads the approval after the update. The linked requisition (ReferenceId) changes
			// only when the stored Status equals the requested one, so an update that did not take
			// effect leaves the requisition alone.
			var approvalStatus = await assetApprovalApiRepository.AssetApprovalInformation(Obj.Id);
			if (Obj.Status == approvalStatus.Status)
			{
				// A fresh requisition carrying only Id, Status and StatusId is sent to
				// UpdateAssetRequisition1.
				AssetRequisition assetRequisition = new AssetRequisition();
				// RequestStatus.Approved maps to Completed with StatusId 7; every other status
				// maps to NotApproved with StatusId 8.
				if (Obj.Status == RequestStatus.Approved)
				{
					assetRequisition.Status = RequestStatus.Completed;
					assetRequisition.StatusId = 7;
				}
				else
				{
					assetRequisition.Status = RequestStatus.NotApproved;
					assetRequisition.StatusId = 8;
				}
				assetRequisition.Id = approvalStatus.ReferenceId;
				var refStatus = await assetRequestApiRepository.UpdateAssetRequisition1(assetRequisition);
			}
			// The email is sent after all the updates, and its outcome does not change the JSON
			// result.
			await SendApprovalEmail(Obj);
			return Json(result);
		}


		[HttpGet]
		public async Task<ActionResult> ApprovalInformation(int id)
		{

			var result = await assetApprovalApiRepository.AssetApprovalInformation(id);
			var employee = await identityApiRepository.LoggedInEmployee();

			// ApprovalByUser is true only while the approval is still
			// RequestStatus.ApprovalPending and the logged-in employee is its ApproverId; for
			// example, a pending approval with approver E7 viewed by E7 gives true.
			var approvalByUser = result.Status == RequestStatus.ApprovalPending && employee.EmployeeId == result.ApproverId;
			var returnedVm = new
			{
				Approval = result,
				ApprovalByUser = approvalByUser,
			};
			return Json(returnedVm);
		}


		[HttpGet]
		public async Task<ActionResult> AssetInfo(string id)
		{
			// No Permit check runs; this calls AssetInformation, not the AssetInfo lookup used by
			// Get.
			var result = await assetApiRepository.AssetInformation(id);
			return Json(result);
		}
		/// <summary>
		/// Returns false without sending when Permit(10, 3) is refused, so a requisition can be
		/// saved with no mail. The Status picks the recipients: the Approver-role employee for
		/// "Waiting for Approval", the Verifier-role employee for "Waiting for Verifier", and the
		/// RequestedBy value for "Approve" or "Not Approve". Any other status sends nothing and
		/// returns true.
		/// </summary>
		private async Task<bool> SendEmail(AssetRequisition Obj)
		{
			var permission = identityApiRepository.Permit(10, 3);//can create asset view
			if (!permission.IsAllowed)
			{
				return false;
			}
			string templateId = "SENDGRID_TEMPLATE_ID";
			string FromEmail = "helpdesk@mail.example";
			string[] ToEmailIds;
			if (Obj.Status == "Waiting for Approval")
			{
				// GetEmployee with a role name yields one employee, whose address becomes the
				// recipient and whose name fills the template.
				var employee = await assetRequestApiRepository.GetEmployee("Approver");
				ToEmailIds = new string[] { employee.EmailAddress };
				string subject = "Asset Requisition Approval";
				string link = "http://203.0.113.10:9098/Asset/ApprovalData";
				EmailTemplateData DynamicTemplates = new EmailTemplateData
				{
					EmployeeName = employee.EmployeeName,
					RequestReference = Obj.Reference,
					RequesterName = Obj.RequestedBy,
					Link = link,
					Year = DateTime.Now.Year
				};
				// The result of the send becomes this method's result.
				return await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
			}
			if (Obj.Status == "Waiting for Verifier")
			{
				var employee = await assetRequestApiRepository.GetEmployee("Verifier");
				ToEmailIds = new string[] { employee.EmailAddress };
				string subject = "Asset Requisition Verifer";
				string link = "https://assets.example/Asset/ApprovalData";
				EmailTemplateData DynamicTemplates = new EmailTemplateData
				{
					EmployeeName = employee.EmployeeName,
					RequestReference = Obj.Reference,
					RequesterName = Obj.RequestedBy,
					Link = link,
					Year = DateTime.Now.Year
				};
				return await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
			}
			// The single | evaluates both comparisons, and the outcome is the same as with ||.
			if (Obj.Status == "Approve" | Obj.Status == "Not Approve")
			{
				// RequestedBy is used directly as the recipient address in this branch.
				string employeeEmail = Obj.RequestedBy;
				ToEmailIds = new string[] { employeeEmail };
				string subject = "Asset Requisition Feadback";
				EmailTemplateData DynamicTemplates = new EmailTemplateData
				{
					RequestStatus = Obj.Status,
					RequestReference = Obj.Reference,
					RequesterName = Obj.RequestedBy,
					Year = DateTime.Now.Year
				};
				return await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
			}
			return true;
		}
		/// <summary>
		/// Uses the same pattern as SendEmail, but is keyed on approval statuses and checked with
		/// Permit(12, 3). Each branch loads the requisition through ReferenceId and mails the
		/// employee named by its VerifiedBy. The acceptance branches also mail the requester.
		/// Statuses outside the four handled here send nothing and return true.
		/// </summary>
		private async Task<bool> SendApprovalEmail(DRADEREX_AssetApproval Obj)
		{
			var permission = identityApiRepository.Permit(12, 3);//can create asset view
			if (!permission.IsAllowed)
			{
				return false;
			}
			
			string templateId = "SENDGRID_TEMPLATE_ID";
			string FromEmail = "helpdesk@mail.example";
			string[] ToEmailIds;
			if (Obj.Status == "Approved")
			{
				string subject = "Asset Requisition Approval";
				string link = "http://203.0.113.10:9098/Asset/ApprovalData";
				// In this template EmployeeName carries the requester and RequesterName carries
				// the assignee id.
				EmailTemplateData DynamicTemplates = new EmailTemplateData
				{
					EmployeeName = Obj.RequestedBy,
					RequestReference = Obj.Reference,
					RequesterName = Obj.AssignedToEmpId,
					Link = link,
					Year = DateTime.Now.Year,
					RequestStatus = Obj.Status
				};
				var requisition = await assetRequestApiRepository.AssetRequisitionInformation(Obj.ReferenceId);
				var employee = await assetRequestApiRepository.GetEmployee(requisition.VerifiedBy);
				// "Approved" mails only the verifier of the referenced requisition.
				ToEmailIds = new string[] { employee.EmailAddress };
				return await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
			}
			if (Obj.Status == "Not Approved")
			{
				var requisition = await assetRequestApiRepository.AssetRequisitionInformation(Obj.ReferenceId);
				ToEmailIds = new string[] { requisition.RequestedBy };
				string subject = "Asset Requisition Approval";
				string link = "http://203.0.113.10:9098/Asset/ApprovalData";
				EmailTemplateData DynamicTemplates = new EmailTemplateData
				{
					EmployeeName = requisition.RequestedBy,
					RequestReference = Obj.Reference,
					RequesterName = Obj.AssignedToEmpId,
					Link = link,
					Year = DateTime.Now.Year,
					RequestStatus = Obj.Status
				};
				var employee = await assetRequestApiRepository.GetEmployee(requisition.VerifiedBy);
				// The final recipient list holds only the verifier's address, so "Not Approved"
				// also mails the verifier alone.
				ToEmailIds = new string[] { employee.EmailAddress };
				return await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
			}
			if (Obj.Status == "Accepted By Employee")
            {
				var requisition = await assetRequestApiRepository.AssetRequisitionInformation(Obj.ReferenceId);
				ToEmailIds = new string[] { requisition.RequestedBy };
				string subject = "Asset Requisition Approval";
				string link = "http://203.0.113.10:9098/Asset/ApprovalData";
				EmailTemplateData DynamicTemplates = new EmailTemplateData
				{
					EmployeeName = requisition.RequestedBy,
					RequestReference = Obj.Reference,
					RequesterName = Obj.AssignedToEmpId,
					Link = link,
					Year = DateTime.Now.Year,
					RequestStatus = Obj.Status
				};
				var verifyEmployee = await assetRequestApiRepository.GetEmployee(requisition.VerifiedBy);
				ToEmailIds = new string[] { verifyEmployee.EmailAddress };
				// Two mails go out with the same template data: first to the verifier, then to the
				// requester. Only the second send's result is returned.
				var verifierEmailSent = await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
				// GetEmployee receives the requisition's RequestedBy value and must resolve it to
				// an employee with an EmailAddress.
				var employee = await assetRequestApiRepository.GetEmployee(requisition.RequestedBy);
				ToEmailIds = new string[] { employee.EmailAddress };
				return await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
			}
			if (Obj.Status == "Not Accepted By Employee")
			{
				var requisition = await assetRequestApiRepository.AssetRequisitionInformation(Obj.ReferenceId);
				ToEmailIds = new string[] { requisition.RequestedBy };
				string subject = "Asset Requisition Verifier";
				string link = "http://203.0.113.10:9098/Asset/ApprovalData/";
				EmailTemplateData DynamicTemplates = new EmailTemplateData
				{
					EmployeeName = requisition.RequestedBy,
					RequestReference = Obj.Reference,
					RequesterName = Obj.AssignedToEmpId,
					Link = link,
					Year = DateTime.Now.Year,
					RequestStatus = Obj.Status
				};
				var verifyEmployee = await assetRequestApiRepository.GetEmployee(requisition.VerifiedBy);
				ToEmailIds = new string[] { verifyEmployee.EmailAddress };
				// The same two-mail sequence as for acceptance, under the subject "Asset
				// Requisition Verifier".
				var verifierEmailSent = await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
				var employee = await assetRequestApiRepository.GetEmployee(requisition.RequestedBy);
				ToEmailIds = new string[] { employee.EmailAddress };
				return await new Email().SendApprovalEmail(templateId, ToEmailIds, FromEmail, DynamicTemplates, subject);
			}
			return true;
		}

		////Employee

		public async Task<ActionResult> Department(string id)
		{
			var permission = identityApiRepository.Permit(10, 3);
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			var EmpInfo = await assetRequestApiRepository.GetEmp(id);
			// Walks Employee.Department.Department, so any missing link in that chain throws
			// NullReferenceException.
			return Json(EmpInfo.Employee.Department.Department);
		}
		////Employee

		public async Task<ActionResult> Address(string id)
		{
			var permission = identityApiRepository.Permit(10, 3);
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			// Returns only the Address of the branch found for the id.
			var address = await assetRequestApiRepository.GetBranch(id);
			return Json(address.Address);
		}


		////Asset Damage Section
		public async Task<ActionResult> AssetDamage()
		{
			var permission = identityApiRepository.Permit(10, 3);
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			var data=new
			{
				damageinformation= (await assetApiRepository.GetDamageReportList()).OrderByDescending(m => m.Id).ToList(),
				assetid = await assetApiRepository.GetAssetList()
			};
		
			return Json(data);
		}
		[HttpGet]
		public async Task<ActionResult> AssetDamageReport()
		{

			// No Permit check runs before the blank damage report is built for the page.
			var dataInfo = await Initializer.GetNewDamageReport();
			return View(dataInfo);

		}

		[HttpPost]
		public async Task<ActionResult> AddDamageReport(Tran_DRADEREX_Asset_DamageReport Obj)
		{
			var permission = identityApiRepository.Permit(10, 1);
			if (!permission.IsAllowed)
			{
				return Json("No Access");
			}
			// The upload under the key uploadFile is optional. Its original extension is kept
			// after a new GUID name, and the file is saved in ReportingFiles under the web root.
			if (Request.Form.Files["uploadFile"] != null)
			{
				string WebRootPath = webHostEnvironment.WebRootPath;
				var Name = Guid.NewGuid() + Path.GetExtension(Request.Form.Files["uploadFile"].FileName);
				string ServerMapPath = WebRootPath + "\\ReportingFiles\\";
				string MapPath1 = ServerMapPath + Name; using var stream = new FileStream(MapPath1, FileMode.Create);
				await Request.Form.Files["uploadFile"].CopyToAsync(stream);
				Obj.FileName = Name;
			}
			var CollectedBy = identityApiRepository.GetCurrentUserId();
			// Every new report starts at "Waiting for Approval", and ReportedBy is the current
			// user whatever the client sent.
			Obj.Status = "Waiting for Approval";
			Obj.ReportedBy = CollectedBy;
			var result = await assetApiRepository.CreateDamageReport(Obj);
			// The client receives the stamped report object rather than the repository's result.
			return Json(Obj);
		}

		[HttpPut]
		public async Task<ActionResult> UpdateDamageReport(Tran_DRADEREX_Asset_DamageReport Obj)
		{
			var permission = identityApiRepository.Permit(10, 2);
			if (!permission.IsAllowed)
			{
				// A refusal here returns 0 instead of "No Access".
				return Json(0);
			}
			// The full asset list is loaded first so that the reported asset can be looked up
			// after the update.
			var assetList = await assetApiRepository.GetList();
			if (Request.Form.Files["uploadFile"] != null)
			{
				string WebRootPath = webHostEnvironment.WebRootPath;
				var Name = Guid.NewGuid() + Path.GetExtension(Request.Form.Files["uploadFile"].FileName);
				string ServerMapPath = WebRootPath + "\\ReportingFiles\\";
				string MapPath1 = ServerMapPath + Name; using var stream = new FileStream(MapPath1, FileMode.Create);
				await Request.Form.Files["uploadFile"].CopyToAsync(stream);
				Obj.FileName = Name;
			}
			var current = identityApiRepository.GetCurrentUserId();
			// Status is set to "Done" on every update, so the block below always runs and the
			// asset is always marked Damaged.
			Obj.Status = "Done";
			Obj.ApprovedBy = current;
			var result = await assetApiRepository.UpdateDamageReport(Obj);
			if (Obj.Status == "Done")
			{
				// Matches the report's TranAssetMasterDraderexId against asset Ids. When no asset
				// matches, damagedetails is null and the next statement throws.
				var damagedetails = assetList.FirstOrDefault(m => m.Id == Obj.TranAssetMasterDraderexId);

				// Only Id, AssetId and AssetStatus are set on the entity sent to
				// UpdateAssetMaster.
				var damagedAsset = new Tran_Asset_Master_DRADEREX
				{
					Id = damagedetails.Id,
					AssetId = damagedetails.AssetId,
					AssetStatus = "Damaged",
					
				};
				var UpdateResult = await assetApiRepository.UpdateAssetMaster(damagedAsset);
			} 
				

			
			return Json(result);
		}

		[HttpPost]

		public async Task<ActionResult> ReportingData(string id)
		{
			var permission = identityApiRepository.Permit(10, 3);
			if (!permission.IsAllowed)
			{
				TempData["Info"] = "No Access";
				return RedirectToAction("Index", "Asset");
			}
			// Reached by POST; returns the damage report for the id as JSON.
			return Json(await assetApiRepository.GetDamageReport(id));


		}


		

	}
}
