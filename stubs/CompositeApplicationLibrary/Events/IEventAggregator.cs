// Stand-in for the Composite Application Library's event aggregator (no registry serves the
// library). The modules take one in their constructors and call none of its members.
namespace Microsoft.Practices.Composite.Events
{
    public interface IEventAggregator
    {
    }
}
