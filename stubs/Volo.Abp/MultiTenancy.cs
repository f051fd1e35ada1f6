// Stand-in for ABP's Volo.Abp.MultiTenancy: only the members the library calls.
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;

namespace Volo.Abp.MultiTenancy;

public interface ICurrentTenant
{
    Guid? Id { get; }
}

public class CurrentTenant : ICurrentTenant
{
    /// <summary>
    /// Settable here, unlike ABP, where Id comes from an accessor.
    /// </summary>
    public Guid? Id { get; set; }
}

public class TenantConfiguration
{
    public string Name { get; set; } = string.Empty;
}

public interface ITenantStore
{
    Task<TenantConfiguration?> FindAsync(Guid id);
}

/// <summary>
/// Finds tenants in the configuration section "Tenants", whose entries have an Id and a Name.
/// </summary>
public class ConfigurationTenantStore : ITenantStore
{
    private readonly IConfiguration _configuration;

    public ConfigurationTenantStore(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public Task<TenantConfiguration?> FindAsync(Guid id)
    {
        var tenant = _configuration.GetSection("Tenants").GetChildren()
            .FirstOrDefault(t => Guid.TryParse(t["Id"], out var tenantId) && tenantId == id);
        return Task.FromResult(tenant == null ? null : new TenantConfiguration { Name = tenant["Name"]! });
    }
}
