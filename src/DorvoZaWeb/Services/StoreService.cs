/*
 * Adjusts product stock for an order's items, converting ProQuantity quantities into stock units
 * through each product's QuantityStep. Deduction and restoration use the same conversion and load
 * each product through the injected StoreDbContext. Both only modify entities, and neither saves,
 * so the caller must call SaveChangesAsync for changes to persist.
 */
using Microsoft.EntityFrameworkCore;
using DorvoZaWeb.Data;
using DorvoZaWeb.Models;

namespace DorvoZaWeb.Services;

public class StoreService
{
    private readonly StoreDbContext _storeDb;
    private readonly ILogger<StoreService> _logger;

    public StoreService(StoreDbContext storeDb, ILogger<StoreService> logger)
    {
        _storeDb = storeDb;
        _logger = logger;
    }

    /// <summary>
    /// Deducts stock for all items in an order. ProQuantity items deduct in 30-minute steps.
    /// </summary>
    public async Task DeductStockForOrderAsync(Order order)
    {
        foreach (var item in order.Items)
        {
            var product = await _storeDb.Products.FindAsync(item.ProductId);
            // Products no longer in the database are skipped without logging.
            if (product == null) continue;

            int deductAmount;
            if (product.ProQuantity)
            {
                // A non-positive QuantityStep falls back to 30. Integer division makes each unit
                // of Quantity count minuteStep / 30: step 60 with Quantity 3 deducts 6, and step
                // 45 counts as 1 per unit.
                var minuteStep = product.QuantityStep > 0 ? product.QuantityStep : 30;
                deductAmount = item.Quantity * (minuteStep / 30);
            }
            else
            {
                deductAmount = item.Quantity;
            }

            // Stock is reduced only when enough remains; otherwise it is left unchanged and a
            // warning is logged, and the method carries on with the next item.
            if (product.StockQuantity >= deductAmount)
            {
                product.StockQuantity -= deductAmount;
                product.UpdatedAt = DateTime.UtcNow;
                _logger.LogInformation("Stock deducted for product {ProductId}: {Amount} (remaining: {Stock})", product.Id, deductAmount, product.StockQuantity);
            }
            else
            {
                _logger.LogWarning("Insufficient stock for product {ProductId}: need {Needed}, have {Have}", product.Id, deductAmount, product.StockQuantity);
            }
        }
    }

    /// <summary>
    /// Restores stock for all items in an order (used on order cancellation and return resolution).
    /// </summary>
    public async Task RestoreStockForOrderAsync(Order order)
    {
        foreach (var item in order.Items)
        {
            var product = await _storeDb.Products.FindAsync(item.ProductId);
            if (product == null) continue;

            int restoreAmount;
            if (product.ProQuantity)
            {
                // Same conversion as DeductStockForOrderAsync: step 60 with Quantity 3 restores 6.
                var minuteStep = product.QuantityStep > 0 ? product.QuantityStep : 30;
                restoreAmount = item.Quantity * (minuteStep / 30);
            }
            else
            {
                restoreAmount = item.Quantity;
            }

            // The amount is added with no check against stock levels or against what an earlier
            // deduction actually took.
            product.StockQuantity += restoreAmount;
            product.UpdatedAt = DateTime.UtcNow;
            _logger.LogInformation("Stock restored for product {ProductId}: {Amount} (new total: {Stock})", product.Id, restoreAmount, product.StockQuantity);
        }
    }
}
