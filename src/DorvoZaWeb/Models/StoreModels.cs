namespace DorvoZaWeb.Models;

public class Product
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public string? Description { get; set; }
    public string? ShortDescription { get; set; }
    public decimal Price { get; set; }
    public int StockQuantity { get; set; }
    public string? Sku { get; set; }
    public string? Features { get; set; }
    public bool IsActive { get; set; } = true;
    public bool IsFeatured { get; set; }
    public int SortOrder { get; set; }
    /// <summary>Sold in minutes: a quantity is a number of minutes and stock counts 30-minute units.</summary>
    public bool ProQuantity { get; set; }
    /// <summary>Minutes per ordered unit of a ProQuantity product; 0 means 30.</summary>
    public int QuantityStep { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime UpdatedAt { get; set; }
    public List<ProductMedia> Media { get; set; } = new();
}

public class ProductMedia
{
    public int Id { get; set; }
    public int ProductId { get; set; }
    public string FileName { get; set; } = "";
    public string FileUrl { get; set; } = "";
    public string? MediaType { get; set; }
    public int SortOrder { get; set; }
    public string? AltText { get; set; }
}

public class Order
{
    public int Id { get; set; }
    /// <summary>pending, confirmed, processing, shipped, delivered or cancelled.</summary>
    public string Status { get; set; } = "pending";
    public string CustomerName { get; set; } = "";
    public string CustomerEmail { get; set; } = "";
    public string? CustomerPhone { get; set; }
    public string ShippingAddress { get; set; } = "";
    public decimal Total { get; set; }
    public string? AdminNote { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime UpdatedAt { get; set; }
    public List<OrderItem> Items { get; set; } = new();
}

public class OrderItem
{
    public int Id { get; set; }
    public int OrderId { get; set; }
    public int ProductId { get; set; }
    public int Quantity { get; set; }
    public decimal CustomPrice { get; set; }
    public string? ProductNameSnapshot { get; set; }
}

public class Return
{
    public int Id { get; set; }
    public int OrderId { get; set; }
    public Order? Order { get; set; }
    public string Reason { get; set; } = "";
    public string? Description { get; set; }
    /// <summary>requested, denied or resolved.</summary>
    public string Status { get; set; } = "requested";
    public string? AdminResponse { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime UpdatedAt { get; set; }
}

public class Customer
{
    public int Id { get; set; }
    public string Email { get; set; } = "";
    public string? Name { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? LastActivityAt { get; set; }
}

/// <summary>An account of the store's user database; AdminHelper decides who administers the store.</summary>
public class User
{
    public int Id { get; set; }
    public string Email { get; set; } = "";
    public string? Role { get; set; }
    public bool IsEnabled { get; set; } = true;
}

public record CreateProductRequest(string Name, string? Description, string? ShortDescription, decimal Price, int StockQuantity,
    string? Sku, string? Features, bool IsActive, bool IsFeatured, int SortOrder);

public record UpdateProductRequest(string Name, string? Description, string? ShortDescription, decimal Price, int StockQuantity,
    string? Sku, string? Features, bool IsActive, bool IsFeatured, int SortOrder);

public record DeleteProductRequest(int ProductId);

public record UpdateStatusRequest(string Status, string? AdminNote);

public record UpdateReturnStatusRequest(string Status, string? AdminResponse);

public record ReturnCreateRequest(int OrderId, string CustomerEmail, string Reason, string? Description);

/// <summary>Setup section: InitialEmail is the first administrator's address.</summary>
public class SetupOptions
{
    public string? InitialEmail { get; set; }
}
