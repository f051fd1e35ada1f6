/*
 * Checks which identity client settings TenantIdentityClientService returns, using one in-memory
 * configuration. The host's clients sit under IdentityClients and two tenants under Tenants. Only
 * acme has its own clients, under TenantIdentityClients keyed by tenant name. Each test builds a
 * fresh service with CreateService, optionally with a current tenant, and then checks the ClientId
 * or the whole result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EvviRel.TenantAwareIdentityClientConfiguration.Services;
using Microsoft.Extensions.Configuration;
using Volo.Abp.MultiTenancy;
using Xunit;

public class TenantIdentityClientServiceTests
{
    private const string Acme = "11111111-1111-1111-1111-111111111111";
    private const string Bare = "22222222-2222-2222-2222-222222222222";
    /// <summary>
    /// Unknown matches no entry under Tenants, so the store finds no tenant for it.
    /// </summary>
    private const string Unknown = "33333333-3333-3333-3333-333333333333";

    /// <summary>
    /// The tenant store reads the same configuration, which turns tenant ids into the names used as
    /// TenantIdentityClients keys; a null currentTenantId leaves the current tenant unset.
    /// </summary>
    private static TenantIdentityClientService CreateService(string? currentTenantId = null)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["IdentityClients:Default:ClientId"] = "host-default",
            ["IdentityClients:Api:ClientId"] = "host-api",
            ["Tenants:0:Id"] = Acme,
            ["Tenants:0:Name"] = "acme",
            ["Tenants:1:Id"] = Bare,
            ["Tenants:1:Name"] = "bare",
            ["TenantIdentityClients:acme:Default:ClientId"] = "acme-default",
            ["TenantIdentityClients:acme:Api:ClientId"] = "acme-api",
        }).Build();
        var currentTenant = new CurrentTenant { Id = currentTenantId == null ? null : Guid.Parse(currentTenantId) };
        return new TenantIdentityClientService(currentTenant, configuration, new ConfigurationTenantStore(configuration));
    }

    /// <summary>
    /// Bare has a tenant entry but no TenantIdentityClients section, so its cases expect the host's
    /// values.
    /// </summary>
    [Theory]
    [InlineData(null, null, "Api", "host-api")] // host, named client
    [InlineData(null, null, "Other", "host-default")] // host, unknown client: Default
    [InlineData(Acme, null, "Api", "acme-api")] // tenant by id, named client
    [InlineData(Acme, null, "Other", "acme-default")] // tenant by id, unknown client: its Default
    [InlineData(Bare, null, "Api", "host-api")] // tenant without its own settings: host's
    [InlineData(Unknown, null, "Api", "host-api")] // unknown tenant: host's
    [InlineData(null, Acme, "Api", "acme-api")] // current tenant when no id is passed
    [InlineData(Bare, Acme, "Api", "host-api")] // a passed id wins over the current tenant
    public void Picks_the_client_settings(string? tenantId, string? currentTenantId, string clientName, string clientId)
    {
        var service = CreateService(currentTenantId);

        // A null tenantId passes no id, so in the case (null, Acme, "Api") only the current tenant
        // can lead to acme-api.
        var result = service.GetConfiguration(tenantId == null ? null : Guid.Parse(tenantId), clientName);

        Assert.Equal(clientId, result.ClientId);
    }

    [Fact]
    public void Missing_values_take_the_defaults()
    {
        var service = CreateService();

        // Host and acme set only ClientId, so every other property is expected at its default.
        foreach (var result in new[] { service.GetConfiguration(), service.GetConfiguration(Guid.Parse(Acme)) })
        {
            Assert.Equivalent(new { GrantType = "password", UserName = "", UserPassword = "", Authority = "", Scope = "", ClientSecret = "" }, result);
        }
    }

    [Fact]
    public async Task GetConfigurationAsync_gives_what_GetConfiguration_gives()
    {
        var service = CreateService();

        var result = await service.GetConfigurationAsync(Guid.Parse(Acme), "Other");

        // With strict: true, the assertion also fails if the actual object has public members that
        // the expected one lacks.
        Assert.Equivalent(service.GetConfiguration(Guid.Parse(Acme), "Other"), result, strict: true);
    }
}
