using System.Globalization;
using System.Reflection;
using Locations_api.Shared;

// Receipts print amounts and dates the French way, and IndiceIrl parses with a decimal comma.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("fr-FR");

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddScoped(typeof(MyDb<>));
foreach (var type in Assembly.GetExecutingAssembly().GetTypes().Where(t =>
             t.IsDefined(typeof(ServiceAttribute)) || t.IsDefined(typeof(RepositoryAttribute))))
{
    builder.Services.AddScoped(type);
}
// The models leave many non-nullable strings unset: they are not required.
builder.Services.AddControllers(options => options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true);

var app = builder.Build();

MyDb.ConnectionString = app.Configuration.GetConnectionString("Locations");
app.MapControllers();

app.Run();

public partial class Program { }
