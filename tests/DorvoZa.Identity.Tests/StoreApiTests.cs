using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The broker with the store databases in SQLite files of their own (ConnectionStrings:Store, StoreUsers),
/// Setup:InitialEmail set, and a provider whose signed-in user has a numeric subject: the store's user id.
/// </summary>
public sealed class StoreFixture : IAsyncLifetime
{
    public const string InitialEmail = "first-admin@store.test";
    public ProviderFixture Provider { get; } = new();
    internal Broker Broker { get; private set; } = null!;
    public int UserId { get; } = Random.Shared.Next(1000, 1_000_000);
    string _dir = "";
    public string UsersDb => $"Data Source={Path.Combine(_dir, "users.db")};Pooling=False";
    public string StoreDb => $"Data Source={Path.Combine(_dir, "store.db")};Pooling=False";
    public HttpClient Admin { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        _dir = Directory.CreateTempSubdirectory("dorvoza-store-").FullName;
        Environment.SetEnvironmentVariable("Stub__User", UserId.ToString());
        try { await Provider.InitializeAsync(); }
        finally { Environment.SetEnvironmentVariable("Stub__User", null); }

        var settings = new Dictionary<string, string>
        {
            ["ConnectionStrings__Store"] = StoreDb,
            ["ConnectionStrings__StoreUsers"] = UsersDb,
            ["Setup__InitialEmail"] = InitialEmail,
        };
        foreach (var (k, v) in settings) Environment.SetEnvironmentVariable(k, v);
        try { Broker = await Broker.StartAsync(Provider); }
        finally { foreach (var k in settings.Keys) Environment.SetEnvironmentVariable(k, null); }

        SetUser("admin", "owner@store.test", true);
        Admin = new HttpClient { BaseAddress = new Uri(Broker.BaseUrl) };
        Admin.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await ProviderTokens.GetAsync(Provider.Authority, "openid"));
    }

    /// <summary>Writes the signed-in user's row of the store's user database.</summary>
    public void SetUser(string role, string email, bool enabled) => Sql(UsersDb,
        "INSERT OR REPLACE INTO Users (Id, Email, Role, IsEnabled) VALUES ($id, $email, $role, $enabled)",
        ("$id", UserId), ("$email", email), ("$role", role), ("$enabled", enabled));

    public static void Sql(string db, string sql, params (string Name, object Value)[] values)
    {
        using var c = new SqliteConnection(db);
        c.Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in values) cmd.Parameters.AddWithValue(name, value);
        cmd.ExecuteNonQuery();
    }

    public async Task DisposeAsync()
    {
        Admin?.Dispose();
        if (Broker is not null) await Broker.DisposeAsync();
        await Provider.DisposeAsync();
    }
}

/// <summary>The store API (src/DorvoZaWeb): api/admin and api/store through the running broker.</summary>
[Collection("broker")]
public class StoreApiTests(StoreFixture store) : IClassFixture<StoreFixture>
{
    HttpClient Anonymous => store.Broker.Http;

    static async Task<JsonElement> Json(HttpResponseMessage r)
    {
        Assert.True(r.IsSuccessStatusCode, $"{(int)r.StatusCode}: {await r.Content.ReadAsStringAsync()}");
        return JsonDocument.Parse(await r.Content.ReadAsStringAsync()).RootElement;
    }

    async Task<int> CreateProductAsync(string name, decimal price, int stock, bool active = true) =>
        (await Json(await store.Admin.PostAsJsonAsync("api/admin/products", new
        {
            name, description = "d", shortDescription = "s", price, stockQuantity = stock, sku = name,
            features = "f", isActive = active, isFeatured = false, sortOrder = 1,
        }))).GetProperty("id").GetInt32();

    async Task<int> StockAsync(int productId) =>
        (await Json(await store.Admin.GetAsync($"api/admin/products/{productId}"))).GetProperty("stockQuantity").GetInt32();

    Task<HttpResponseMessage> CheckoutAsync(string email, params (int ProductId, int Quantity)[] items) =>
        Anonymous.PostAsJsonAsync("api/store/checkout", new
        {
            customerName = "Ann Buyer", customerEmail = email, customerPhone = (string?)null, shippingAddress = "1 Road",
            items = items.Select(i => new { productId = i.ProductId, quantity = i.Quantity }),
        });

    static string NewEmail() => $"buyer-{Guid.NewGuid():N}@store.test";

    // ---- jobs ----

    [Fact]
    public async Task Admin_manages_products()
    {
        var name = $"Tune {Guid.NewGuid():N}";
        var id = await CreateProductAsync(name, 49.5m, 5);

        var updated = await Json(await store.Admin.PutAsJsonAsync($"api/admin/products/{id}", new
        {
            name = name + " v2", description = "d2", shortDescription = "s2", price = 55m, stockQuantity = 9, sku = "x",
            features = "f", isActive = true, isFeatured = true, sortOrder = 2,
        }));
        Assert.Equal(name + " v2", updated.GetProperty("name").GetString());
        Assert.Equal(9, updated.GetProperty("stockQuantity").GetInt32());

        Assert.Equal(HttpStatusCode.OK, (await store.Admin.PostAsJsonAsync("api/admin/products/delete", new { productId = id })).StatusCode);
        var all = await Json(await store.Admin.GetAsync("api/admin/products"));
        Assert.False(all.EnumerateArray().Single(p => p.GetProperty("id").GetInt32() == id).GetProperty("isActive").GetBoolean());
        var activeOnly = await Json(await store.Admin.GetAsync("api/admin/products?includeInactive=false"));
        Assert.DoesNotContain(activeOnly.EnumerateArray(), p => p.GetProperty("id").GetInt32() == id);
        Assert.Equal(HttpStatusCode.NotFound, (await Anonymous.GetAsync($"api/store/products/{id}")).StatusCode);
    }

    [Fact]
    public async Task Shopper_checks_out_and_finds_the_order_by_email()
    {
        var name = $"Map {Guid.NewGuid():N}";
        var id = await CreateProductAsync(name, 20m, 10);
        var listed = await Json(await Anonymous.GetAsync("api/store/products"));
        Assert.Contains(listed.GetProperty("products").EnumerateArray(), p => p.GetProperty("name").GetString() == name);

        var email = NewEmail();
        var order = (await Json(await CheckoutAsync(email, (id, 3)))).GetProperty("order");
        Assert.Equal("pending", order.GetProperty("status").GetString());
        Assert.Equal(60m, order.GetProperty("total").GetDecimal());
        Assert.Equal(7, await StockAsync(id));

        var mine = (await Json(await Anonymous.GetAsync($"api/store/orders?email={Uri.EscapeDataString(email)}"))).GetProperty("orders");
        var item = Assert.Single(Assert.Single(mine.EnumerateArray()).GetProperty("items").EnumerateArray());
        Assert.Equal(name, item.GetProperty("productNameSnapshot").GetString());
        Assert.Empty((await Json(await Anonymous.GetAsync($"api/store/orders?email={NewEmail()}"))).GetProperty("orders").EnumerateArray());
    }

    [Fact]
    public async Task Shopper_requests_a_return_and_admin_resolves_it_restoring_stock_once()
    {
        var id = await CreateProductAsync($"Cable {Guid.NewGuid():N}", 5m, 10);
        var email = NewEmail();
        var orderId = (await Json(await CheckoutAsync(email, (id, 4)))).GetProperty("order").GetProperty("id").GetInt32();

        var returnId = (await Json(await Anonymous.PostAsJsonAsync("api/store/returns", new { orderId, customerEmail = email, reason = "broken", description = "dead on arrival" })))
            .GetProperty("returnId").GetInt32();
        var ret = (await Json(await Anonymous.GetAsync($"api/store/returns/{returnId}?email={Uri.EscapeDataString(email)}"))).GetProperty("ret");
        Assert.Equal("requested", ret.GetProperty("status").GetString());

        var admin = await Json(await store.Admin.GetAsync("api/admin/returns?status=requested"));
        Assert.Contains(admin.EnumerateArray(), r => r.GetProperty("id").GetInt32() == returnId);
        await Json(await store.Admin.PostAsJsonAsync($"api/admin/returns/{returnId}/status", new { status = "resolved", adminResponse = "refunded" }));
        Assert.Equal(10, await StockAsync(id));
        await Json(await store.Admin.PostAsJsonAsync($"api/admin/returns/{returnId}/status", new { status = "resolved", adminResponse = "again" }));
        Assert.Equal(10, await StockAsync(id));
    }

    [Fact]
    public async Task Admin_lists_orders_customers_and_stats()
    {
        var id = await CreateProductAsync($"Stat {Guid.NewGuid():N}", 10m, 10);
        var before = await Json(await store.Admin.GetAsync("api/admin/stats"));
        var orderId = (await Json(await CheckoutAsync(NewEmail(), (id, 1)))).GetProperty("order").GetProperty("id").GetInt32();
        await Json(await store.Admin.PostAsJsonAsync($"api/admin/orders/{orderId}/status", new { status = "shipped", adminNote = "sent" }));

        var after = await Json(await store.Admin.GetAsync("api/admin/stats"));
        Assert.Equal(before.GetProperty("totalOrders").GetInt32() + 1, after.GetProperty("totalOrders").GetInt32());
        Assert.Equal(before.GetProperty("totalRevenue").GetDecimal() + 10m, after.GetProperty("totalRevenue").GetDecimal());
        var shipped = await Json(await store.Admin.GetAsync("api/admin/orders?status=shipped"));
        Assert.Contains(shipped.EnumerateArray(), o => o.GetProperty("id").GetInt32() == orderId && o.GetProperty("adminNote").GetString() == "sent");
        Assert.Equal("shipped", (await Json(await store.Admin.GetAsync($"api/admin/orders/{orderId}"))).GetProperty("status").GetString());
        Assert.Equal(JsonValueKind.Array, (await Json(await store.Admin.GetAsync("api/admin/customers?search=x"))).ValueKind);
    }

    // ---- rules: who is an administrator ----

    [Fact]
    public async Task Admin_api_needs_a_bearer_token_and_an_enabled_admin_or_the_initial_account()
    {
        Assert.Equal(HttpStatusCode.Unauthorized, (await Anonymous.GetAsync("api/admin/stats")).StatusCode);
        try
        {
            store.SetUser("admin", "owner@store.test", false);
            Assert.Equal(HttpStatusCode.Forbidden, (await store.Admin.GetAsync("api/admin/stats")).StatusCode);
            store.SetUser("customer", "someone@store.test", true);
            Assert.Equal(HttpStatusCode.Forbidden, (await store.Admin.GetAsync("api/admin/stats")).StatusCode);
            store.SetUser("customer", StoreFixture.InitialEmail.ToUpperInvariant(), true);
            Assert.Equal(HttpStatusCode.OK, (await store.Admin.GetAsync("api/admin/stats")).StatusCode);
            StoreFixture.Sql(store.UsersDb, "DELETE FROM Users WHERE Id = $id", ("$id", store.UserId));
            Assert.Equal(HttpStatusCode.Forbidden, (await store.Admin.GetAsync("api/admin/stats")).StatusCode);
        }
        finally
        {
            store.SetUser("admin", "owner@store.test", true);
        }
    }

    // ---- rules: stock ----

    [Fact]
    public async Task Cancelling_restores_the_stock_that_checkout_took()
    {
        var id = await CreateProductAsync($"Cancel {Guid.NewGuid():N}", 1m, 10);
        var pending = (await Json(await CheckoutAsync(NewEmail(), (id, 2)))).GetProperty("order").GetProperty("id").GetInt32();
        var confirmed = (await Json(await CheckoutAsync(NewEmail(), (id, 3)))).GetProperty("order").GetProperty("id").GetInt32();
        Assert.Equal(5, await StockAsync(id));

        await Json(await store.Admin.PostAsJsonAsync($"api/admin/orders/{pending}/status", new { status = "cancelled" }));
        Assert.Equal(7, await StockAsync(id));
        await Json(await store.Admin.PostAsJsonAsync($"api/admin/orders/{pending}/status", new { status = "cancelled" }));
        Assert.Equal(7, await StockAsync(id));

        await Json(await store.Admin.PostAsJsonAsync($"api/admin/orders/{confirmed}/status", new { status = "confirmed" }));
        await Json(await store.Admin.PostAsJsonAsync($"api/admin/orders/{confirmed}/status", new { status = "cancelled" }));
        Assert.Equal(10, await StockAsync(id));
    }

    [Fact]
    public async Task Minute_products_price_30_minutes_as_one_unit_and_stock_short_orders_keep_stock()
    {
        var now = DateTime.UtcNow.ToString("O");
        var name = $"Pro {Guid.NewGuid():N}";
        StoreFixture.Sql(store.StoreDb,
            "INSERT INTO Products (Name, Price, StockQuantity, IsActive, IsFeatured, SortOrder, ProQuantity, QuantityStep, CreatedAt, UpdatedAt) " +
            "VALUES ($name, '12.0', 100, 1, 0, 0, 1, 0, $now, $now)", ("$name", name), ("$now", now));
        var id = (await Json(await Anonymous.GetAsync("api/store/products"))).GetProperty("products").EnumerateArray()
            .Single(p => p.GetProperty("name").GetString() == name).GetProperty("id").GetInt32();

        var order = (await Json(await CheckoutAsync(NewEmail(), (id, 30)))).GetProperty("order");
        Assert.Equal(12m, order.GetProperty("total").GetDecimal());
        Assert.Equal(70, await StockAsync(id));
        Assert.Equal(24m, (await Json(await CheckoutAsync(NewEmail(), (id, 60)))).GetProperty("order").GetProperty("total").GetDecimal());

        var small = await CreateProductAsync($"Few {Guid.NewGuid():N}", 2m, 1);
        await Json(await CheckoutAsync(NewEmail(), (small, 2)));
        Assert.Equal(1, await StockAsync(small));
    }

    // ---- error paths ----

    [Fact]
    public async Task Checkout_refuses_empty_carts_missing_details_and_unavailable_products()
    {
        var inactive = await CreateProductAsync($"Off {Guid.NewGuid():N}", 1m, 1, active: false);
        Assert.Equal(HttpStatusCode.BadRequest, (await CheckoutAsync(NewEmail())).StatusCode);
        var noAddress = await Anonymous.PostAsJsonAsync("api/store/checkout", new { customerName = "A", customerEmail = "a@b", shippingAddress = " ", items = new[] { new { productId = inactive, quantity = 1 } } });
        Assert.Contains("shipping address", await noAddress.Content.ReadAsStringAsync());
        var unavailable = await CheckoutAsync(NewEmail(), (inactive, 1));
        Assert.Equal(HttpStatusCode.BadRequest, unavailable.StatusCode);
        Assert.Contains("not available", await unavailable.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.BadRequest, (await Anonymous.GetAsync("api/store/orders")).StatusCode);
    }

    [Fact]
    public async Task Returns_need_the_order_email_and_one_open_request_per_order()
    {
        var id = await CreateProductAsync($"Ret {Guid.NewGuid():N}", 1m, 5);
        var email = NewEmail();
        var orderId = (await Json(await CheckoutAsync(email, (id, 1)))).GetProperty("order").GetProperty("id").GetInt32();

        async Task<string> Return(object body) => await (await Anonymous.PostAsJsonAsync("api/store/returns", body)).Content.ReadAsStringAsync();
        Assert.Contains("Email does not match", await Return(new { orderId, customerEmail = NewEmail(), reason = "r" }));
        Assert.Contains("Order not found", await Return(new { orderId = int.MaxValue, customerEmail = email, reason = "r" }));
        Assert.Contains("are required", await Return(new { orderId, customerEmail = email, reason = "" }));
        var returnId = JsonDocument.Parse(await Return(new { orderId, customerEmail = email, reason = "r" })).RootElement.GetProperty("returnId").GetInt32();
        Assert.Contains("already exists", await Return(new { orderId, customerEmail = email, reason = "again" }));
        Assert.Equal(HttpStatusCode.NotFound, (await Anonymous.GetAsync($"api/store/returns/{returnId}?email={NewEmail()}")).StatusCode);

        await Json(await store.Admin.PostAsJsonAsync($"api/admin/returns/{returnId}/status", new { status = "denied" }));
        Assert.Contains("submitted", await Return(new { orderId, customerEmail = email, reason = "second try" }));
    }
}
