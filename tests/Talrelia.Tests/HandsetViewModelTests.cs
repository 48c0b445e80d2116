/*
 * Tests single behaviours of the handset view model: SetFrom copying reported values, the current
 * reading zero while charging, the duplicate mark on the index text, and the status text that
 * follows the connection.
 */
using System.Collections.Generic;
using Talrelia.SystemManager.HandsetManager.ViewModel;
using Xunit;

namespace Talrelia.Tests
{
    public class HandsetViewModelTests
    {
        [Fact]
        public void SetFrom_copies_the_reported_values_and_keeps_the_selection()
        {
            HandsetViewModel target = new HandsetViewModel { HandsetId = 7, HandsetIndex = 3, SignalStrength = 40, IsSelected = true };
            // IsSelected is set only on the target, so this shows that SetFrom leaves the
            // selection alone while it copies the rest.
            HandsetViewModel source = new HandsetViewModel { Connected = true, HandsetId = 7, HandsetIndex = null, SignalStrength = 55, RadioChannel = 4, FirmwareVersion = "1.2" };

            target.SetFrom(source);

            Assert.True(target.Connected);
            // The source's null index is copied over the target's 3 rather than skipped.
            Assert.Null(target.HandsetIndex);
            Assert.Equal(55, target.SignalStrength);
            Assert.Equal(4, target.RadioChannel);
            Assert.Equal("1.2", target.FirmwareVersion);
            Assert.True(target.IsSelected);
        }

        [Fact]
        public void The_current_reads_zero_while_charging()
        {
            HandsetViewModel handset = new HandsetViewModel { CurrentmA = 250 };
            Assert.Equal(250, handset.CurrentmA);

            handset.IsCharging = true;

            // The same handset that read 250 reads 0 once IsCharging is set.
            Assert.Equal(0, handset.CurrentmA);
        }

        [Fact]
        public void The_index_display_marks_a_duplicate()
        {
            HandsetViewModel handset = new HandsetViewModel { HandsetIndex = 5 };
            Assert.Equal("5", handset.HandsetIndexDisplay);

            handset.DuplicateIndex = true;

            Assert.Equal("5 Duplicate", handset.HandsetIndexDisplay);
        }

        [Fact]
        public void The_status_follows_the_connection()
        {
            HandsetViewModel handset = new HandsetViewModel();
            List<string> changed = new List<string>();
            handset.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            Assert.Equal("Disconnected", handset.Status);

            handset.Connected = true;

            Assert.Equal("Connected", handset.Status);
            // Setting Connected also raises PropertyChanged for Status, so a bound status text
            // updates with it.
            Assert.Contains("Status", changed);
        }
    }
}
