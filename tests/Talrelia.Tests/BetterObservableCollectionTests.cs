/*
 * Checks that edits made between BeginEdit and EndEdit raise no CollectionChanged, and that
 * EndEdit then raises exactly one Reset for the whole batch.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Talrelia.SystemManager.HandsetManager.ViewModel;
using Xunit;

namespace Talrelia.Tests
{
    public class BetterObservableCollectionTests
    {
        [Fact]
        public void An_edit_is_announced_once_as_a_reset_when_it_ends()
        {
            BetterObservableCollection<int> collection = new BetterObservableCollection<int> { 1 };
            List<NotifyCollectionChangedAction> actions = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (sender, e) => actions.Add(e.Action);

            collection.BeginEdit();
            collection.Add(2);
            collection.RemoveAt(0);
            // An add and a removal have both happened by now, yet nothing has been announced.
            Assert.Empty(actions);
            collection.EndEdit();

            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(actions));
        }
    }
}
