using System;
using System.Threading.Tasks;
using EvviRel.TenantAwareIdentityClientConfiguration.Configuration;

namespace EvviRel.TenantAwareIdentityClientConfiguration.Services;

/// <summary>
/// Service interface for getting tenant-specific identity client configuration.
/// </summary>
public interface ITenantIdentityClientService
{
    /// <summary>
    /// Gets the identity client configuration for the current tenant.
    /// </summary>
    /// <param name="tenantId">Optional tenant ID. If not provided, uses current tenant context.</param>
    /// <param name="clientName">Name of the client configuration to retrieve.</param>
    /// <returns>Client configuration for the specified tenant and client name.</returns>
    Task<TenantIdentityClientConfiguration> GetConfigurationAsync(Guid? tenantId = null, string clientName = "Default");

    /// <summary>
    /// Gets the identity client configuration for the current tenant (synchronous version).
    /// </summary>
    /// <param name="tenantId">Optional tenant ID. If not provided, uses current tenant context.</param>
    /// <param name="clientName">Name of the client configuration to retrieve.</param>
    /// <returns>Client configuration for the specified tenant and client name.</returns>
    TenantIdentityClientConfiguration GetConfiguration(Guid? tenantId = null, string clientName = "Default");
}
