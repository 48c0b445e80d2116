// Stand-in for the Composite Application Library's event aggregator (no registry serves the
// library): the instance that the host hands to the modules.
using Microsoft.Practices.Composite.Events;

namespace Microsoft.Practices.Composite.Presentation.Events
{
    public class EventAggregator : IEventAggregator
    {
    }
}
