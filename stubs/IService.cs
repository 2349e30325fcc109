// Stand-in for PelveTec.Services.IService, an outside library: an empty interface, since nothing
// calls the interfaces that extend it.
namespace PelveTec.Services
{
    public interface IService
    {
    }
}
