/*
 * Hosts the program in-process for the integration tests through WebApplicationFactory, overriding
 * its connection string, document root and receipt template. Tests get one shared HttpClient with
 * JSON helpers, plus direct SQL access to arrange rows and check them. Parallel test runs are
 * turned off for the assembly, since every test goes through this single host and database.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Locations_api.Tests;

/// <summary>
/// The program hosted against the test database that tests/run.sh creates, and that database.
/// </summary>
public static class App
{
    public const string ConnectionString = "Server=127.0.0.1;Port=3306;Database=locations_test;User ID=locations;Password=locations";

    /// <summary>
    /// Walks up from the test binaries to the first folder that holds db/schema.sql; if there is
    /// none, the loop passes the file-system root and fails on the null parent.
    /// </summary>
    public static readonly string Root = findRoot();

    /// <summary>
    /// A new temporary folder is made on each run, so stored documents never carry over between
    /// runs.
    /// </summary>
    public static readonly string DocRoot = Directory.CreateTempSubdirectory("locations-docs").FullName;

    private static readonly WebApplicationFactory<Program> factory = new WebApplicationFactory<Program>()
        .WithWebHostBuilder(builder =>
        {
            builder.UseSetting("ConnectionStrings:Locations", ConnectionString);
            builder.UseSetting("DocRootPath", DocRoot);
            builder.UseSetting("QuittanceTemplatePath", Path.Combine(Root, "data/docs/Quittance.pdf"));
        });

    public static readonly HttpClient Client = factory.CreateClient();

    public static async Task<T> Get<T>(string url)
    {
        return (await Client.GetFromJsonAsync<T>(url))!;
    }

    public static async Task<HttpResponseMessage> Post(string url, object body)
    {
        var response = await Client.PostAsJsonAsync(url, body);
        response.EnsureSuccessStatusCode();
        return response;
    }

    public static async Task<T> Post<T>(string url, object body)
    {
        return (await (await Post(url, body)).Content.ReadFromJsonAsync<T>())!;
    }

    public static async Task Delete(string url)
    {
        (await Client.DeleteAsync(url)).EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Runs a statement and answers the first column of the first row, or the id it generated.
    /// </summary>
    public static object? Sql(string sql, params (string name, object? value)[] parameters)
    {
        using var connection = new MySqlConnection(ConnectionString);
        connection.Open();
        using var command = new MySqlCommand(sql, connection);
        foreach (var (name, value) in parameters)
        {
            command.Parameters.AddWithValue(name, value);
        }
        var result = command.ExecuteScalar();
        // ExecuteScalar answers null for a statement with no result set, such as an INSERT, so the
        // generated id is answered instead; when there is neither, the result is null.
        return result ?? (command.LastInsertedId != 0 ? command.LastInsertedId : null);
    }

    public static int Id(string sql, params (string name, object? value)[] parameters)
    {
        // On an INSERT this gives the new id, because Sql answers the generated id; a null result
        // converts to 0.
        return Convert.ToInt32(Sql(sql, parameters));
    }

    private static string findRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "db/schema.sql")))
        {
            dir = dir.Parent!;
        }
        return dir.FullName;
    }
}
