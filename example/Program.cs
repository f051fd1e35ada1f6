// The ABP host's part: reads settings, hands in what ABP would, and calls the service.
using EvviRel.TenantAwareIdentityClientConfiguration.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.MultiTenancy;

// Settings come from appsettings.json beside the binary, then from command-line arguments, which
// override matching keys because later sources win.
var configuration = new ConfigurationBuilder()
    .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
    .AddCommandLine(args)
    .Build();

// Gives null when the key is absent; a value that is present but malformed makes Guid.Parse throw.
Guid? ReadId(string key) => configuration[key] is { } id ? Guid.Parse(id) : null;

var services = new ServiceCollection()
    .AddSingleton<IConfiguration>(configuration)
    .AddSingleton<ICurrentTenant>(new CurrentTenant { Id = ReadId("CurrentTenantId") })
    .AddSingleton<ITenantStore, ConfigurationTenantStore>()
    .AddTransient<ITenantIdentityClientService, TenantIdentityClientService>()
    .BuildServiceProvider();

// A missing TenantId passes null, and a missing ClientName falls back to "Default".
var client = await services.GetRequiredService<ITenantIdentityClientService>()
    .GetConfigurationAsync(ReadId("TenantId"), configuration["ClientName"] ?? "Default");

// Prints every public property of the result by reflection.
foreach (var property in client.GetType().GetProperties())
{
    Console.WriteLine($"{property.Name}: {property.GetValue(client)}");
}
