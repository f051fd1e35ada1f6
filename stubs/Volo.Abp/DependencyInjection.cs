// Stand-in for ABP's Volo.Abp.DependencyInjection: only the marker the library uses.
namespace Volo.Abp.DependencyInjection;

public interface ITransientDependency
{
}
