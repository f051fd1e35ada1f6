/*
 * Resolves identity client settings for a tenant or the host from configuration. GetConfiguration
 * takes an explicit tenant id or the current tenant's, looks the tenant up in the tenant store to
 * get its name, and reads that tenant's client section. It falls back to the host sections when
 * there is no tenant, the tenant is unknown, or the tenant has no section. GetConfigurationAsync
 * wraps the same lookup in an already completed task.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.MultiTenancy;
using Microsoft.Extensions.Configuration;

namespace EvviRel.TenantAwareIdentityClientConfiguration.Services;

public class TenantIdentityClientService : ITenantIdentityClientService, ITransientDependency
{
    private readonly ICurrentTenant _currentTenant;
    private readonly IConfiguration _configuration;
    private readonly ITenantStore _tenantStore;

    public TenantIdentityClientService(
        ICurrentTenant currentTenant,
        IConfiguration configuration,
        ITenantStore tenantStore)
    {
        _currentTenant = currentTenant;
        _configuration = configuration;
        _tenantStore = tenantStore;
    }

    public Task<Configuration.TenantIdentityClientConfiguration> GetConfigurationAsync(Guid? tenantId = null, string clientName = "Default")
    {
        return Task.FromResult(GetConfiguration(tenantId, clientName));
    }

    public Configuration.TenantIdentityClientConfiguration GetConfiguration(Guid? tenantId = null, string clientName = "Default")
    {
        // An explicit id wins; with none, the ambient tenant is used, and a null there means the
        // host.
        var currentTenantId = tenantId ?? _currentTenant.Id;
        
        if (!currentTenantId.HasValue)
        {
            // Host configuration
            return GetHostConfiguration(clientName);
        }

        // Get tenant name from tenant ID
        var tenantConfiguration = _tenantStore.FindAsync(currentTenantId.Value).Result;
        // A tenant id unknown to the store falls through to the host settings.
        if (tenantConfiguration != null)
        {
            // Tenant sections are keyed by tenant name rather than id, as in
            // TenantIdentityClients:{name}:{clientName}.
            var tenantClient = GetTenantConfiguration(tenantConfiguration.Name, clientName);
            if (tenantClient != null)
            {
                return tenantClient;
            }
        }

        // Fallback to host configuration
        return GetHostConfiguration(clientName);
    }

    private Configuration.TenantIdentityClientConfiguration GetHostConfiguration(string clientName)
    {
        var section = _configuration.GetSection($"IdentityClients:{clientName}");
        // If the Default section is also absent, the empty section is still read, giving empty
        // strings and a password grant type.
        if (!section.Exists())
        {
            section = _configuration.GetSection("IdentityClients:Default");
        }

        // Missing keys become empty strings rather than null, unlike the class's own defaults.
        return new Configuration.TenantIdentityClientConfiguration
        {
            GrantType = section["GrantType"] ?? "password",
            ClientId = section["ClientId"] ?? string.Empty,
            UserName = section["UserName"] ?? string.Empty,
            UserPassword = section["UserPassword"] ?? string.Empty,
            Authority = section["Authority"] ?? string.Empty,
            Scope = section["Scope"] ?? string.Empty,
            ClientSecret = section["ClientSecret"] ?? string.Empty
        };
    }

    private Configuration.TenantIdentityClientConfiguration? GetTenantConfiguration(string tenantName, string clientName)
    {
        var section = _configuration.GetSection($"TenantIdentityClients:{tenantName}:{clientName}");
        if (!section.Exists())
        {
            section = _configuration.GetSection($"TenantIdentityClients:{tenantName}:Default");
        }
        
        // Returning null when neither the named section nor the tenant's Default section exists
        // lets GetConfiguration fall back to the host.
        if (!section.Exists())
        {
            return null;
        }

        return new Configuration.TenantIdentityClientConfiguration
        {
            GrantType = section["GrantType"] ?? "password",
            ClientId = section["ClientId"] ?? string.Empty,
            UserName = section["UserName"] ?? string.Empty,
            UserPassword = section["UserPassword"] ?? string.Empty,
            Authority = section["Authority"] ?? string.Empty,
            Scope = section["Scope"] ?? string.Empty,
            ClientSecret = section["ClientSecret"] ?? string.Empty
        };
    }
}
