using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;
using MySqlConnector;

namespace DorvoZa.Identity.Tests;

/// <summary>Access tokens of the provider stand-in, got by the code flow with PKCE, for the broker's bearer scheme.</summary>
static class ProviderTokens
{
    public static async Task<string> GetAsync(string authority, string scope)
    {
        var verifier = WebEncoders.Base64UrlEncode(RandomNumberGenerator.GetBytes(32));
        var challenge = WebEncoders.Base64UrlEncode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
        const string redirect = "http://127.0.0.1/cb";
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var authorize = await http.GetAsync(QueryHelpers.AddQueryString($"{authority}/authorize", new Dictionary<string, string?>
        {
            ["response_type"] = "code", ["client_id"] = "dorvoza-identity", ["redirect_uri"] = redirect,
            ["code_challenge"] = challenge, ["code_challenge_method"] = "S256", ["scope"] = scope,
        }));
        var code = QueryHelpers.ParseQuery(authorize.Headers.Location!.Query)["code"].ToString();
        var token = await http.PostAsync($"{authority}/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["code"] = code, ["code_verifier"] = verifier,
            ["redirect_uri"] = redirect, ["client_id"] = "dorvoza-identity",
        }));
        return JsonDocument.Parse(await token.Content.ReadAsStringAsync()).RootElement.GetProperty("access_token").GetString()!;
    }
}

/// <summary>
/// A MariaDB database of its own (db/ems-timeclock.sql) on the server at DORVOZA_TEST_MARIADB
/// (default 127.0.0.1:3307, user ems; tests/start-mariadb.sh starts one), and a broker pointed at it.
/// </summary>
public sealed class EmsFixture : IAsyncLifetime
{
    public ProviderFixture Provider { get; } = new();
    internal Broker Broker { get; private set; } = null!;
    public string ConnectionString { get; private set; } = "";

    public async Task InitializeAsync()
    {
        var server = Environment.GetEnvironmentVariable("DORVOZA_TEST_MARIADB") is { Length: > 0 } s
            ? s : "Server=127.0.0.1;Port=3307;User ID=ems;Password=ems";
        var db = "ems_test_" + Guid.NewGuid().ToString("N")[..12];
        await using (var con = new MySqlConnection(server))
        {
            await con.OpenAsync();   // no server, no tests: this throws
            await new MySqlCommand($"CREATE DATABASE {db}", con).ExecuteNonQueryAsync();
        }
        ConnectionString = $"{server};Database={db};AllowUserVariables=true";
        await ExecAsync(File.ReadAllText(Path.Combine(Paths.Root, "db", "ems-timeclock.sql")));
        await ExecAsync("INSERT INTO transmitter (primary_transmitter) VALUES (TRUE); INSERT INTO work_code VALUES ('7', '07-Cashier');");

        await Provider.InitializeAsync();
        Environment.SetEnvironmentVariable("ConnectionStrings__Ems", ConnectionString);
        try { Broker = await Broker.StartAsync(Provider); }
        finally { Environment.SetEnvironmentVariable("ConnectionStrings__Ems", null); }
    }

    public async Task ExecAsync(string sql, params (string Name, object? Value)[] values)
    {
        await using var con = new MySqlConnection(ConnectionString);
        await con.OpenAsync();
        await using var cmd = new MySqlCommand(sql, con);
        foreach (var (name, value) in values) cmd.Parameters.AddWithValue(name, value);
        await cmd.ExecuteNonQueryAsync();
    }

    public async Task<object?> ScalarAsync(string sql, params (string Name, object? Value)[] values)
    {
        await using var con = new MySqlConnection(ConnectionString);
        await con.OpenAsync();
        await using var cmd = new MySqlCommand(sql, con);
        foreach (var (name, value) in values) cmd.Parameters.AddWithValue(name, value);
        return await cmd.ExecuteScalarAsync();
    }

    public async Task DisposeAsync()
    {
        if (Broker is not null) await Broker.DisposeAsync();
        await Provider.DisposeAsync();
    }
}

/// <summary>
/// The EMS time clock's eleven endpoints (src/DorvoZa/Identity/Controllers/TimeClockController.cs) through the
/// running broker, on a MariaDB database; each test has its own employee.
/// </summary>
[Collection("broker")]
public class EmsTimeClockTests(EmsFixture ems) : IClassFixture<EmsFixture>
{
    // The start of the pending day the clock assumes without a time: the local start of today in Eastern time.
    static readonly DateTime Day = TimeZoneInfo.ConvertTime(DateTime.Today, TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time"));
    static string At(int hour, int minute = 0) => Day.AddHours(hour).AddMinutes(minute).ToString("yyyy-MM-ddTHH:mm:ss");

    /// <summary>An employee (department 10, work code 7) with a punch clock whose shift starts at 08:00, and the given punches.</summary>
    async Task<int> EmployeeAsync(params (int Start, int? End, bool IsBreak)[] punches)
    {
        var id = Random.Shared.Next(1000, int.MaxValue);
        await ems.ExecAsync("INSERT INTO employee VALUES (@id, 10, '7'); INSERT INTO punch_clock VALUES (@id, 10, @shift)",
            ("@id", id), ("@shift", Day.AddHours(8)));
        foreach (var (start, end, isBreak) in punches)
            await ems.ExecAsync("INSERT INTO punch (employee_id, department_id, work_code, start_time, end_time, date_time, is_break) VALUES (@id, 10, '7', @s, @e, @d, @b)",
                ("@id", id), ("@s", Day.AddHours(start)), ("@e", end is { } e ? Day.AddHours(e) : null), ("@d", Day), ("@b", isBreak));
        return id;
    }

    async Task<HttpClient> ClientAsync(string scope = "openid TimeClockRead TimeClockWrite")
    {
        var http = new HttpClient { BaseAddress = new Uri(Broker.BaseUrl) };
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await ProviderTokens.GetAsync(ems.Provider.Authority, scope));
        return http;
    }

    static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    static void AssertOk(JsonElement body, int tag = 0)
    {
        Assert.True(body.GetProperty("success").GetBoolean(), body.ToString());
        Assert.Equal(tag, body.GetProperty("tag").GetInt32());
    }

    static void AssertDeclined(JsonElement body, int tag, string? message = null)
    {
        Assert.False(body.GetProperty("success").GetBoolean(), body.ToString());
        Assert.Equal(tag, body.GetProperty("tag").GetInt32());
        if (message is not null) Assert.Equal(message, body.GetProperty("message").GetString());
    }

    static object Punch(int emp, int start, int? end = null) => new
    {
        employeeId = emp, departmentId = 10, workCode = "7",
        startTime = At(start), endTime = end is { } e ? At(e) : null, dateTime = At(0),
    };

    // ---- one test per endpoint ----

    [Fact]
    public async Task All_entries_lists_every_punch_clock()
    {
        var emp = await EmployeeAsync((9, 17, false));
        using var http = await ClientAsync();
        var body = await Json(await http.GetAsync("api/TimeClock"));
        AssertOk(body);
        var clock = body.GetProperty("data").EnumerateArray().Single(c => c.GetProperty("employeeId").GetInt32() == emp);
        Assert.Equal(1, clock.GetProperty("clockEntries").GetArrayLength());
    }

    [Fact]
    public async Task All_entries_of_a_date_keep_only_that_dates_entries()
    {
        var emp = await EmployeeAsync((9, 17, false));
        await ems.ExecAsync("INSERT INTO punch (employee_id, department_id, start_time, date_time) VALUES (@id, 10, @s, @d)",
            ("@id", emp), ("@s", Day.AddDays(1).AddHours(9)), ("@d", Day.AddDays(1)));
        using var http = await ClientAsync();
        var body = await Json(await http.GetAsync($"api/TimeClock/{Day.AddDays(1):yyyy-MM-dd}"));
        var entries = body.GetProperty("data").EnumerateArray().Single(c => c.GetProperty("employeeId").GetInt32() == emp).GetProperty("clockEntries");
        Assert.Equal(Day.AddDays(1).AddHours(9), entries.EnumerateArray().Single().GetProperty("startTime").GetDateTime());
    }

    [Fact]
    public async Task Status_is_ok_on_the_primary_server_and_declined_elsewhere()
    {
        using var http = await ClientAsync();
        AssertOk(await Json(await http.GetAsync("api/TimeClock/status")), tag: 1);
        await ems.ExecAsync("INSERT INTO transmitter (primary_transmitter) VALUES (FALSE)");
        try
        {
            AssertDeclined(await Json(await http.GetAsync("api/TimeClock/status")), tag: 1);
            // every clock endpoint checks first
            var emp = await EmployeeAsync();
            AssertDeclined(await Json(await http.GetAsync($"api/TimeClock/{emp}/10/pending")), tag: 1);
        }
        finally { await ems.ExecAsync("INSERT INTO transmitter (primary_transmitter) VALUES (TRUE)"); }
    }

    [Fact]
    public async Task Employee_status_reports_clock_state_schedule_breaks_and_invalid_punches()
    {
        var emp = await EmployeeAsync((9, null, false), (12, null, true));
        await ems.ExecAsync("INSERT INTO schedule_issue VALUES (@id, 'late', ' Late in '), (@id, 'early', 'Left early'); INSERT INTO schedule_invalidation VALUES (@id, 'Late in')", ("@id", emp));
        await ems.ExecAsync("INSERT INTO punch (employee_id, department_id, start_time, end_time, date_time) VALUES (@id, 10, @s, @e, @d)",
            ("@id", emp), ("@s", Day.AddHours(16)), ("@e", Day.AddHours(15)), ("@d", Day));
        using var http = await ClientAsync();

        var data = (await Json(await http.GetAsync($"api/TimeClock/{emp}/10/status?"))).GetProperty("data");
        Assert.Equal((int)DorvoZa.Payroll.TimeClockStatus.Break, data.GetProperty("status").GetInt32());
        // the dismissed reason is matched after trimming the stored issue
        Assert.Equal(["early"], data.GetProperty("schedule").EnumerateObject().Select(p => p.Name));
        Assert.Equal([DorvoZa.Payroll.PunchClock.BreakNotEnded], data.GetProperty("breaks").EnumerateArray().Select(b => b.GetString()));
        Assert.Equal(Day.AddHours(16), data.GetProperty("clockIns").EnumerateArray().Single().GetProperty("startTime").GetDateTime());
    }

    [Fact]
    public async Task Breaks_leave_out_dismissed_reasons_and_are_null_without_a_punch_clock()
    {
        var emp = await EmployeeAsync((9, null, false), (12, null, true), (18, 19, true));
        using var http = await ClientAsync();
        var breaks = (await Json(await http.GetAsync($"api/TimeClock/{emp}/10/breaks"))).GetProperty("data");
        Assert.Equal([DorvoZa.Payroll.PunchClock.BreakNotEnded], breaks.EnumerateArray().Select(b => b.GetString()));

        await ems.ExecAsync("UPDATE punch SET end_time = start_time WHERE employee_id = @id", ("@id", emp));
        breaks = (await Json(await http.GetAsync($"api/TimeClock/{emp}/10/breaks"))).GetProperty("data");
        Assert.Equal([DorvoZa.Payroll.PunchClock.BreakOutsideShift, DorvoZa.Payroll.PunchClock.BreakOutsideShift], breaks.EnumerateArray().Select(b => b.GetString()));
        await ems.ExecAsync("INSERT INTO schedule_invalidation VALUES (@id, @r)", ("@id", emp), ("@r", DorvoZa.Payroll.PunchClock.BreakOutsideShift));
        Assert.Equal(0, (await Json(await http.GetAsync($"api/TimeClock/{emp}/10/breaks"))).GetProperty("data").GetArrayLength());

        var noClock = Random.Shared.Next(1000, int.MaxValue);
        await ems.ExecAsync("INSERT INTO employee VALUES (@id, 10, NULL)", ("@id", noClock));
        var body = await Json(await http.GetAsync($"api/TimeClock/{noClock}/10/breaks"));
        AssertOk(body);
        Assert.Equal(JsonValueKind.Null, body.GetProperty("data").ValueKind);
    }

    [Fact]
    public async Task Ignoring_schedule_invalidation_dismisses_all_present_issues()
    {
        var emp = await EmployeeAsync();
        await ems.ExecAsync("INSERT INTO schedule_issue VALUES (@id, 'late', 'Late in'), (@id, 'early', 'Left early')", ("@id", emp));
        using var http = await ClientAsync();
        AssertOk(await Json(await http.PostAsync($"api/TimeClock/{emp}/10/ignore-schedule-invalidation", null)));
        Assert.Equal(2L, await ems.ScalarAsync("SELECT COUNT(*) FROM schedule_invalidation WHERE employee_id = @id", ("@id", emp)));
        var data = (await Json(await http.GetAsync($"api/TimeClock/{emp}/10/status"))).GetProperty("data");
        Assert.Empty(data.GetProperty("schedule").EnumerateObject());
    }

    [Fact]
    public async Task Punching_in_break_end_break_and_out_moves_the_clock_status()
    {
        var emp = await EmployeeAsync();
        using var http = await ClientAsync();
        async Task<int> Send(DorvoZa.Identity.Messages.TimeClock.PunchAction action, object punch)
        {
            var body = await Json(await http.PostAsJsonAsync($"api/TimeClock/{(int)action}", punch));
            AssertOk(body);
            return body.GetProperty("data").GetInt32();
        }
        const int In = (int)DorvoZa.Payroll.TimeClockStatus.In, Out = (int)DorvoZa.Payroll.TimeClockStatus.Out, OnBreak = (int)DorvoZa.Payroll.TimeClockStatus.Break;

        // punching in before the shift moves the shift start
        Assert.Equal(In, await Send(DorvoZa.Identity.Messages.TimeClock.PunchAction.In, Punch(emp, 7)));
        Assert.Equal(Day.AddHours(7), await ems.ScalarAsync("SELECT shift_start FROM punch_clock WHERE employee_id = @id", ("@id", emp)));
        Assert.Equal(OnBreak, await Send(DorvoZa.Identity.Messages.TimeClock.PunchAction.Break, Punch(emp, 12)));
        Assert.Equal(In, await Send(DorvoZa.Identity.Messages.TimeClock.PunchAction.EndBreak, Punch(emp, 12, 13)));
        Assert.Equal(Out, await Send(DorvoZa.Identity.Messages.TimeClock.PunchAction.Out, Punch(emp, 7, 16)));
        // the punch's work code id is stored in its formatted form
        Assert.Equal("07-Cashier", await ems.ScalarAsync("SELECT work_code FROM punch WHERE employee_id = @id AND is_break = FALSE", ("@id", emp)));
        Assert.Equal(2L, await ems.ScalarAsync("SELECT COUNT(*) FROM punch WHERE employee_id = @id", ("@id", emp)));
    }

    [Fact]
    public async Task A_first_punch_that_is_not_in_seeds_the_clock_from_the_shift_start()
    {
        var emp = await EmployeeAsync();
        using var http = await ClientAsync();
        var body = await Json(await http.PostAsJsonAsync($"api/TimeClock/{(int)DorvoZa.Identity.Messages.TimeClock.PunchAction.Break}", Punch(emp, 12)));
        Assert.Equal((int)DorvoZa.Payroll.TimeClockStatus.Break, body.GetProperty("data").GetInt32());
        // a closed zero-length entry at the shift start, an open work entry from the punch, and the break
        Assert.Equal(3L, await ems.ScalarAsync("SELECT COUNT(*) FROM punch WHERE employee_id = @id", ("@id", emp)));
        Assert.Equal(Day.AddHours(8), await ems.ScalarAsync("SELECT end_time FROM punch WHERE employee_id = @id AND start_time = @s", ("@id", emp), ("@s", Day.AddHours(8))));
    }

    [Fact]
    public async Task Pending_clock_holds_the_entries_of_the_day_asked_and_open_ones_before()
    {
        var emp = await EmployeeAsync((9, 17, false));
        await ems.ExecAsync("INSERT INTO punch (employee_id, department_id, start_time, date_time) VALUES (@id, 10, @s, @d)",
            ("@id", emp), ("@s", Day.AddDays(-1).AddHours(22)), ("@d", Day.AddDays(-1)));
        await ems.ExecAsync("INSERT INTO punch (employee_id, department_id, start_time, end_time, date_time) VALUES (@id, 10, @s, @s, @d)",
            ("@id", emp), ("@s", Day.AddDays(-2)), ("@d", Day.AddDays(-2)));
        using var http = await ClientAsync();
        var data = (await Json(await http.GetAsync($"api/TimeClock/{emp}/10/pending?buDateTime={At(0)}"))).GetProperty("data");
        Assert.Equal([Day.AddDays(-1).AddHours(22), Day.AddHours(9)],
            data.GetProperty("clockEntries").EnumerateArray().Select(e => e.GetProperty("startTime").GetDateTime()));
    }

    [Fact]
    public async Task Updating_pending_punches_writes_stored_entries_of_the_path_employee_only()
    {
        var emp = await EmployeeAsync((9, 17, false));
        var other = await EmployeeAsync((9, 17, false));
        using var http = await ClientAsync();
        var clock = (await Json(await http.GetAsync($"api/TimeClock/{emp}/10/pending?buDateTime={At(0)}"))).GetProperty("data");
        var json = clock.ToString().Replace(At(17), At(18));

        AssertOk(await Json(await http.PutAsync($"api/TimeClock/{emp}/10/pending", new StringContent(json, Encoding.UTF8, "application/json"))));
        Assert.Equal(Day.AddHours(18), await ems.ScalarAsync("SELECT end_time FROM punch WHERE employee_id = @id", ("@id", emp)));

        // the body's ids must be the path's
        AssertDeclined(await Json(await http.PutAsync($"api/TimeClock/{other}/10/pending", new StringContent(json, Encoding.UTF8, "application/json"))), 3, "Invallid request");
        // an entry that is not the employee's stored row is not written
        var otherId = await ems.ScalarAsync("SELECT id FROM punch WHERE employee_id = @id", ("@id", other));
        var foreign = JsonNodeWithEntryId(json, Convert.ToInt64(otherId));
        AssertDeclined(await Json(await http.PutAsync($"api/TimeClock/{emp}/10/pending", new StringContent(foreign, Encoding.UTF8, "application/json"))), 3, "Could not update pending clock");
        Assert.Equal(Day.AddHours(17), await ems.ScalarAsync("SELECT end_time FROM punch WHERE employee_id = @id", ("@id", other)));
    }

    static string JsonNodeWithEntryId(string json, long id)
    {
        var node = System.Text.Json.Nodes.JsonNode.Parse(json)!;
        node["clockEntries"]![0]!["id"] = id;
        return node.ToJsonString();
    }

    [Fact]
    public async Task Edit_break_adds_a_break_inside_the_covering_work_period()
    {
        var emp = await EmployeeAsync((9, 17, false));
        using var http = await ClientAsync();
        AssertOk(await Json(await http.PostAsync($"api/TimeClock/{emp}/10/edit-break?buDateTime={At(12)}&breakLength=30", null)));
        Assert.Equal(Day.AddHours(12).AddMinutes(30), await ems.ScalarAsync("SELECT end_time FROM punch WHERE employee_id = @id AND is_break", ("@id", emp)));

        AssertDeclined(await Json(await http.PostAsync($"api/TimeClock/{emp}/10/edit-break?buDateTime={At(16, 45)}&breakLength=30", null)), 3, "No work period covers the break");
        AssertDeclined(await Json(await http.PostAsync($"api/TimeClock/{emp}/10/edit-break?buDateTime={At(12)}&breakLength=0", null)), 3, "The break must have a length");
    }

    [Fact]
    public async Task Insert_punch_adds_only_the_new_punch()
    {
        var emp = await EmployeeAsync((9, 12, false));
        using var http = await ClientAsync();
        AssertOk(await Json(await http.PostAsJsonAsync($"api/TimeClock/{emp}/10/insert-punch", Punch(emp, 13, 17))), tag: 3);
        Assert.Equal(2L, await ems.ScalarAsync("SELECT COUNT(*) FROM punch WHERE employee_id = @id", ("@id", emp)));
    }

    // ---- access rights ----

    [Fact]
    public async Task Clock_routes_need_a_bearer_token_holding_the_required_rights()
    {
        var emp = await EmployeeAsync();
        using (var anonymous = new HttpClient { BaseAddress = new Uri(Broker.BaseUrl) })
            Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.GetAsync("api/TimeClock/status")).StatusCode);
        using var reader = await ClientAsync("openid TimeClockRead");
        Assert.Equal(HttpStatusCode.OK, (await reader.GetAsync($"api/TimeClock/{emp}/10/breaks")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await reader.PostAsync($"api/TimeClock/{emp}/10/ignore-schedule-invalidation", null)).StatusCode);
        using var none = await ClientAsync("openid");
        Assert.Equal(HttpStatusCode.Forbidden, (await none.GetAsync("api/TimeClock")).StatusCode);
    }
}
