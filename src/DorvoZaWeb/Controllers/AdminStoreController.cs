/*
 * Serves the admin endpoints under api/admin for store products, orders, returns, customers and a
 * stats summary. Every action first awaits IsElretiaAdmin, which looks the caller up in the user
 * database, and returns Forbid when that check fails; only then does it read or change the store
 * database. Cancelling an order or resolving a return passes the order, with its items loaded, to
 * StoreService.RestoreStockForOrderAsync before the new status is set. Each write ends with one
 * SaveChangesAsync on the store context and returns the changed entity.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using DorvoZaWeb.Data;
using DorvoZaWeb.Models;
using DorvoZaWeb.Services;

namespace DorvoZaWeb.Controllers
{
    [ApiController]
    [Route("api/admin")]
    [Authorize]
    public class AdminStoreController : ControllerBase
    {
        private readonly StoreDbContext _storeDb;
        private readonly UserDbContext _userDb;
        private readonly StoreService _storeService;
        /// <summary>
        /// Supplies the InitialEmail setting that the admin check passes to AdminHelper.
        /// </summary>
        private readonly IOptions<SetupOptions> _setupOpts;
        private readonly ILogger<AdminStoreController> _logger;

        public AdminStoreController(StoreDbContext storeDb, UserDbContext userDb, StoreService storeService, IOptions<SetupOptions> setupOpts, ILogger<AdminStoreController> logger)
        {
            _storeDb = storeDb; _userDb = userDb; _storeService = storeService; _setupOpts = setupOpts; _logger = logger;
        }

        /// <summary>
        /// Takes the caller's id from the NameIdentifier claim, falling back to a "sub" claim, and
        /// returns false when neither exists. The value goes through int.Parse, so it must be
        /// numeric. A missing or disabled user also gives false; otherwise the result is
        /// AdminHelper.IsZalvaliaAdmin applied to the user's role, email and the configured
        /// InitialEmail.
        /// </summary>
        private async Task<bool> IsElretiaAdmin()
        {
            var userId = User.FindFirst(System.Security.Claims.ClaimTypes.NameIdentifier)?.Value ?? User.FindFirst("sub")?.Value;
            if (userId == null) return false;
            var user = await _userDb.Users.FindAsync(int.Parse(userId));
            return user != null && user.IsEnabled && AdminHelper.IsZalvaliaAdmin(user.Role, user.Email, _setupOpts.Value.InitialEmail);
        }

        // ==================== PRODUCTS ====================

        [HttpGet("products")]
        public async Task<IActionResult> ListProducts([FromQuery] bool includeInactive = true)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            // Media is included so each product carries its media. Because includeInactive
            // defaults to true, deactivated products are listed unless the query passes
            // includeInactive=false.
            var query = _storeDb.Products.Include(p => p.Media).AsQueryable();
            if (!includeInactive) query = query.Where(p => p.IsActive);
            var products = await query.OrderBy(p => p.SortOrder).ToListAsync();
            return Ok(products);
        }

        [HttpGet("products/{id}")]
        public async Task<IActionResult> GetProduct(int id)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            // FirstOrDefaultAsync is used instead of FindAsync because the Media include must run
            // with the lookup.
            var product = await _storeDb.Products.Include(p => p.Media).FirstOrDefaultAsync(p => p.Id == id);
            if (product == null) return NotFound();
            return Ok(product);
        }

        [HttpPost("products")]
        public async Task<IActionResult> CreateProduct([FromBody] CreateProductRequest request)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            // Both timestamps are set when the product is created. The product returned after
            // SaveChangesAsync carries the key the database assigned.
            var product = new Product
            {
                Name = request.Name, Description = request.Description, ShortDescription = request.ShortDescription,
                Price = request.Price, StockQuantity = request.StockQuantity, Sku = request.Sku,
                Features = request.Features, IsActive = request.IsActive, IsFeatured = request.IsFeatured,
                SortOrder = request.SortOrder, CreatedAt = DateTime.UtcNow, UpdatedAt = DateTime.UtcNow
            };
            _storeDb.Products.Add(product);
            await _storeDb.SaveChangesAsync();
            return Ok(product);
        }

        [HttpPut("products/{id}")]
        public async Task<IActionResult> UpdateProduct(int id, [FromBody] UpdateProductRequest request)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            // Every editable field is overwritten from the request, so this is a full replacement
            // and not a patch: a field left out of the body takes its default or null. CreatedAt
            // is not touched.
            var product = await _storeDb.Products.FindAsync(id);
            if (product == null) return NotFound();
            product.Name = request.Name; product.Description = request.Description;
            product.ShortDescription = request.ShortDescription; product.Price = request.Price;
            product.StockQuantity = request.StockQuantity; product.Sku = request.Sku;
            product.Features = request.Features; product.IsActive = request.IsActive;
            product.IsFeatured = request.IsFeatured; product.SortOrder = request.SortOrder;
            product.UpdatedAt = DateTime.UtcNow;
            await _storeDb.SaveChangesAsync();
            return Ok(product);
        }

        [HttpPost("products/delete")]
        public async Task<IActionResult> DeleteProduct([FromBody] DeleteProductRequest request)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            // Soft delete — deactivate
            var product = await _storeDb.Products.FindAsync(request.ProductId);
            // The row stays in the database. It is hidden by includeInactive=false and comes back
            // when an update sends IsActive true.
            if (product == null) return NotFound();
            product.IsActive = false;
            product.UpdatedAt = DateTime.UtcNow;
            await _storeDb.SaveChangesAsync();
            return Ok(new { message = "Product deactivated" });
        }

        // ==================== ORDERS ====================

        [HttpGet("orders")]
        public async Task<IActionResult> ListOrders([FromQuery] string? status)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            var query = _storeDb.Orders.Include(o => o.Items).AsQueryable();
            // The status filter is an exact string match. A missing or empty status returns all
            // orders, newest first.
            if (!string.IsNullOrEmpty(status)) query = query.Where(o => o.Status == status);
            var orders = await query.OrderByDescending(o => o.CreatedAt).ToListAsync();
            return Ok(orders);
        }

        [HttpGet("orders/{id}")]
        public async Task<IActionResult> GetOrder(int id)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            var order = await _storeDb.Orders.Include(o => o.Items).FirstOrDefaultAsync(o => o.Id == id);
            if (order == null) return NotFound();
            return Ok(order);
        }

        [HttpPost("orders/{id}/status")]
        public async Task<IActionResult> UpdateOrderStatus(int id, [FromBody] UpdateStatusRequest request)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            // Items are loaded because the order is passed with its items to the stock restore.
            var order = await _storeDb.Orders.Include(o => o.Items).FirstOrDefaultAsync(o => o.Id == id);
            if (order == null) return NotFound();

            // When cancelling an order (checkout deducted its stock while pending), restore stock units
            if (request.Status == "cancelled" && order.Status is "pending" or "confirmed" or "processing" or "shipped" or "delivered")
            {
                await _storeService.RestoreStockForOrderAsync(order);
            }

            order.Status = request.Status;
            // A null note keeps the existing note. An empty string replaces it.
            if (request.AdminNote != null) order.AdminNote = request.AdminNote;
            order.UpdatedAt = DateTime.UtcNow;
            await _storeDb.SaveChangesAsync();
            return Ok(order);
        }

        // ==================== RETURNS ====================

        [HttpGet("returns")]
        public async Task<IActionResult> ListReturns([FromQuery] string? status)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            var query = _storeDb.Returns.AsQueryable();
            if (!string.IsNullOrEmpty(status)) query = query.Where(r => r.Status == status);
            var returns = await query.OrderByDescending(r => r.CreatedAt).ToListAsync();
            return Ok(returns);
        }

        [HttpPost("returns/{id}/status")]
        public async Task<IActionResult> UpdateReturnStatus(int id, [FromBody] UpdateReturnStatusRequest request)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            var ret = await _storeDb.Returns.FindAsync(id);
            if (ret == null) return NotFound();

            // Stock is restored only on the change into "resolved". Example: requested to resolved
            // restores once, and resolved to resolved skips it. If the linked order is not found,
            // the status still changes and no stock is restored.
            if (request.Status == "resolved" && ret.Status != "resolved")
            {
                // Restore stock when return is resolved
                var order = await _storeDb.Orders.Include(o => o.Items).FirstOrDefaultAsync(o => o.Id == ret.OrderId);
                if (order != null)
                {
                    await _storeService.RestoreStockForOrderAsync(order);
                }
            }

            ret.Status = request.Status;
            // As with order notes, a null response keeps the stored text.
            if (request.AdminResponse != null) ret.AdminResponse = request.AdminResponse;
            ret.UpdatedAt = DateTime.UtcNow;
            await _storeDb.SaveChangesAsync();
            return Ok(ret);
        }

        // ==================== CUSTOMERS ====================

        [HttpGet("customers")]
        public async Task<IActionResult> ListCustomers([FromQuery] string? search)
        {
            if (!await IsElretiaAdmin()) return Forbid();
            var query = _storeDb.Customers.AsQueryable();
            if (!string.IsNullOrWhiteSpace(search))
            {
                // The null check on Name keeps Contains off customers without a name. A search
                // matches a substring of either the email or the name, and a blank search returns
                // everyone.
                query = query.Where(c => c.Email.Contains(search) || (c.Name != null && c.Name.Contains(search)));
            }
            // Customers with no LastActivityAt are sorted by their CreatedAt instead.
            var customers = await query.OrderByDescending(c => c.LastActivityAt ?? c.CreatedAt).ToListAsync();
            return Ok(customers);
        }

        // ==================== STATS ====================

        [HttpGet("stats")]
        public async Task<IActionResult> GetStats()
        {
            if (!await IsElretiaAdmin()) return Forbid();
            var totalOrders = await _storeDb.Orders.CountAsync();
            // This "pending" figure counts confirmed and processing orders, not orders whose
            // status is "pending".
            var pendingOrders = await _storeDb.Orders.CountAsync(o => o.Status == "confirmed" || o.Status == "processing");
            // Revenue sums Total over shipped and delivered orders only. Pending, confirmed,
            // processing and cancelled orders add nothing.
            var totalRevenue = await _storeDb.Orders.Where(o => o.Status == "delivered" || o.Status == "shipped").SumAsync(o => o.Total);
            // Only returns still in the "requested" status are counted as pending.
            var pendingReturns = await _storeDb.Returns.CountAsync(r => r.Status == "requested");
            return Ok(new { totalOrders, pendingOrders, totalRevenue, pendingReturns });
        }
    }
}
