/*
 * Holds the settings of one identity client: grant type, client and user credentials, authority
 * and scope, with the grant type defaulting to password.
 */
namespace EvviRel.TenantAwareIdentityClientConfiguration.Configuration;

public class TenantIdentityClientConfiguration
{
    public string GrantType { get; set; } = "password";
    public string? ClientId { get; set; } = null;
    public string? UserName { get; set; } = null;
    public string? UserPassword { get; set; } = null;
    public string? Authority { get; set; } = null;
    public string? Scope { get; set; } = null;
    public string? ClientSecret { get; set; } = null;
}
