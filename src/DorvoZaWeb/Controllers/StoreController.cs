/*
 * Exposes an anonymous JSON API for a storefront: listing active products with their ordered
 * media, placing orders, looking up a customer's orders, and filing or viewing returns. Reads use
 * StoreDbContext without tracking. Checkout validates the cart, prices each line, adds the order,
 * hands it to StoreService to adjust product stock, and then persists with a single
 * SaveChangesAsync. Customer order and return lookups are filtered by an email passed in the
 * request.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using DorvoZaWeb.Data;
using DorvoZaWeb.Models;
using DorvoZaWeb.Services;

namespace DorvoZaWeb.Controllers
{
    /// <summary>
    /// One cart line as posted by the client; Quantity is minutes for ProQuantity products and
    /// units otherwise, and it must be positive to pass checkout.
    /// </summary>
    public record CartItemSubmitRequest(int ProductId, int Quantity);
    /// <summary>
    /// Checkout payload; name, email and shipping address must be non-blank and Items non-empty,
    /// while the phone may be null.
    /// </summary>
    public record OrderSubmitRequest(string CustomerName, string CustomerEmail, string? CustomerPhone, string ShippingAddress, List<CartItemSubmitRequest> Items);

    [ApiController]
    [Route("api/store")]
    [AllowAnonymous]
    public class StoreController : ControllerBase
    {
        private readonly StoreDbContext _storeDb;
        private readonly StoreService _storeService;
        private readonly ILogger<StoreController> _logger;

        public StoreController(StoreDbContext storeDb, StoreService storeService, ILogger<StoreController> logger)
        {
            _storeDb = storeDb; _storeService = storeService; _logger = logger;
        }

        [HttpGet("products")]
        public async Task<IActionResult> GetProducts()
        {
            // Only active products, sorted by SortOrder then Name, each projected with its media
            // ordered by their own SortOrder; the list is wrapped as { products } in the response.
            var products = await _storeDb.Products
                .AsNoTracking()
                .Include(p => p.Media)
                .Where(p => p.IsActive)
                .OrderBy(p => p.SortOrder)
                .ThenBy(p => p.Name)
                .Select(p => new
                {
                    p.Id,
                    p.Name,
                    p.Description,
                    p.ShortDescription,
                    p.Price,
                    p.StockQuantity,
                    p.Sku,
                    p.Features,
                    p.IsFeatured,
                    p.CreatedAt,
                    media = p.Media
                        .OrderBy(m => m.SortOrder)
                        .Select(m => new
                        {
                            m.Id,
                            m.FileName,
                            m.FileUrl,
                            m.MediaType,
                            m.SortOrder,
                            m.AltText
                        })
                        .ToList()
                })
                .ToListAsync();

            return Ok(new { products });
        }

        [HttpGet("products/{id}")]
        public async Task<IActionResult> GetProduct(int id)
        {
            // Inactive products are treated the same as missing ones and yield 404; the entity
            // itself, with its Media, is returned without projection.
            var product = await _storeDb.Products
                .AsNoTracking()
                .Include(p => p.Media)
                .FirstOrDefaultAsync(p => p.Id == id && p.IsActive);
            if (product == null) return NotFound(new { error = "Product not found" });
            return Ok(new { product });
        }

        [HttpPost("checkout")]
        public async Task<IActionResult> Checkout([FromBody] OrderSubmitRequest request)
        {
            if (request == null || request.Items == null || request.Items.Count == 0)
                return BadRequest(new { error = "Cart is empty" });

            if (string.IsNullOrWhiteSpace(request.CustomerName) || string.IsNullOrWhiteSpace(request.CustomerEmail) || string.IsNullOrWhiteSpace(request.ShippingAddress))
                return BadRequest(new { error = "Name, email, and shipping address are required" });

            // Rejecting zero or negative quantities here keeps line totals and the stock
            // arithmetic in StoreService from working with negative amounts.
            if (request.Items.Any(i => i.Quantity <= 0))
                return BadRequest(new { error = "Item quantities must be positive" });

            // Validate all products exist and are active
            var productIds = request.Items.Select(i => i.ProductId).ToList();
            // One query fetches every requested product that is also active; these entities are
            // reused for pricing below.
            var products = await _storeDb.Products.Where(p => productIds.Contains(p.Id) && p.IsActive).ToListAsync();
            // Repeated product ids appear once in the database result, so the count is compared
            // with the distinct ids: items for ids 3, 3 and 5 must find exactly 2 products. Any
            // missing or inactive id makes the counts differ.
            if (products.Count != productIds.Distinct().Count())
                return BadRequest(new { error = "One or more products are not available" });

            // Build order and deduct stock in one transaction
            var order = new Order
            {
                Status = "pending",
                CustomerName = request.CustomerName,
                CustomerEmail = request.CustomerEmail,
                CustomerPhone = request.CustomerPhone,
                ShippingAddress = request.ShippingAddress,
                CreatedAt = DateTime.UtcNow,
                UpdatedAt = DateTime.UtcNow
            };

            decimal total = 0;
            foreach (var item in request.Items)
            {
                // Each cart line becomes its own order item even when a product id repeats; First
                // always finds a match because every id was confirmed above.
                var product = products.First(p => p.Id == item.ProductId);
                // ProQuantity items display in minutes — unit price is per 30 min
                var lineTotal = product.ProQuantity
                    ? product.Price * item.Quantity / 30m
                    : product.Price * item.Quantity;
                // CustomPrice holds the line total, not the unit price: a ProQuantity product
                // priced 20 with Quantity 90 gives 20 * 90 / 30 = 60, and a regular product priced
                // 20 with Quantity 3 also gives 60. The product name is copied onto the item.
                order.Items.Add(new OrderItem
                {
                    ProductId = product.Id,
                    Quantity = item.Quantity,
                    CustomPrice = lineTotal,
                    ProductNameSnapshot = product.Name
                });
                total += lineTotal;
            }
            // The total is the plain decimal sum of line totals; no rounding is applied, so
            // per-minute division can leave extra decimal places.
            order.Total = total;

            // The order is added before stock deduction because the service walks order.Items;
            // saving comes last, so an exception thrown before it leaves nothing written by this
            // call.
            _storeDb.Orders.Add(order);
            await _storeService.DeductStockForOrderAsync(order); // deduct stock in same transaction
            await _storeDb.SaveChangesAsync();
            return Ok(new { order });
        }

        [HttpGet("orders")]
        public async Task<IActionResult> Orders([FromQuery] string? email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return BadRequest(new { error = "Email required" });

            // Orders are matched on CustomerEmail equality and listed newest first, with each
            // order's items projected inline.
            var query = _storeDb.Orders.AsNoTracking().Include(o => o.Items)
                .Where(o => o.CustomerEmail == email);
            var orders = await query
                .OrderByDescending(o => o.CreatedAt)
                .Select(o => new
                {
                    o.Id,
                    o.Status,
                    o.CustomerName,
                    o.CustomerEmail,
                    o.CustomerPhone,
                    o.ShippingAddress,
                    o.Total,
                    o.AdminNote,
                    o.CreatedAt,
                    o.UpdatedAt,
                    items = o.Items.Select(i => new
                    {
                        i.Id,
                        i.ProductId,
                        i.Quantity,
                        i.CustomPrice,
                        i.ProductNameSnapshot
                    }).ToList()
                })
                .ToListAsync();
            return Ok(new { orders });
        }

        [HttpPost("returns")]
        public async Task<IActionResult> CreateReturn([FromBody] ReturnCreateRequest request)
        {
            // OrderId must be positive and Reason non-blank; Description is optional.
            if (request.OrderId <= 0 || string.IsNullOrWhiteSpace(request.Reason))
                return BadRequest(new { error = "Order ID and reason are required" });

            // FindAsync looks up by primary key; an unknown order id is reported as 400, not 404.
            var order = await _storeDb.Orders.FindAsync(request.OrderId);
            if (order == null)
                return BadRequest(new { error = "Order not found" });

            // Verify email matches
            if (order.CustomerEmail != request.CustomerEmail)
                return BadRequest(new { error = "Email does not match order" });

            // Only one open return per order is allowed: any earlier return whose Status is
            // anything but "denied" blocks a new one, so a denied return can be followed by
            // another request.
            var existing = await _storeDb.Returns
                .AnyAsync(r => r.OrderId == request.OrderId && r.Status != "denied");
            if (existing)
                return BadRequest(new { error = "A return request already exists for this order" });

            // New returns always start as "requested"; the Id read after saving is reported back
            // to the caller.
            var ret = new Return
            {
                OrderId = request.OrderId,
                Reason = request.Reason,
                Description = request.Description,
                Status = "requested",
                CreatedAt = DateTime.UtcNow,
                UpdatedAt = DateTime.UtcNow
            };
            _storeDb.Returns.Add(ret);
            await _storeDb.SaveChangesAsync();
            return Ok(new { message = "Return request submitted", returnId = ret.Id });
        }

        [HttpGet("returns/{id}")]
        public async Task<IActionResult> GetReturn(int id, [FromQuery] string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return BadRequest(new { error = "Email required" });

            // Both the return id and the owning order's CustomerEmail must match, so a wrong email
            // gives the same 404 as an unknown id; the return is sent with its Order loaded.
            var ret = await _storeDb.Returns
                .Include(r => r.Order)
                .FirstOrDefaultAsync(r => r.Id == id && r.Order!.CustomerEmail == email);
            if (ret == null)
                return NotFound(new { error = "Return not found" });

            return Ok(new { ret });
        }
    }
}
