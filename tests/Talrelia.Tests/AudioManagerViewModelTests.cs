/*
 * Tests the loudspeaker view model against the in-process hub. Each test builds a view model and
 * polls it until it reaches the expected state or ten seconds pass, then asserts on it. One test
 * first sends a speaker request to the hub. The theory sets the hub API version variable to a
 * value the program cannot serve, then checks the error text and that the control stays disabled.
 */
using System;
using System.Threading;
using AudioAPIProxy;
using Talrelia.SystemManager.AudioManager.View;
using Talrelia.SystemManager.AudioManager.ViewModel;
using Xunit;

namespace Talrelia.Tests
{
    /// <summary>
    /// The loudspeaker tab against the in-process hub, whose state the tests share.
    /// </summary>
    public class AudioManagerViewModelTests
    {
        /// <summary>
        /// Stands in for the view and only holds the view model it is given.
        /// </summary>
        private class AudioManagerViewDouble : IAudioManagerView
        {
            public IAudioManagerViewModel ViewModel { get; set; }
        }

        private static AudioManagerViewModel ConnectedViewModel(Func<AudioManagerViewModel, bool> until)
        {
            AudioManagerViewModel viewModel = new AudioManagerViewModel(new AudioManagerViewDouble(), null);
            // SpinUntil gives up after ten seconds, but the view model is returned anyway. A hub
            // that never answers then shows up as failing asserts below rather than as a hang.
            SpinWait.SpinUntil(() => until(viewModel), 10000);
            return viewModel;
        }

        [Fact]
        public void Connecting_shows_the_hubs_speaker_state_and_enables_the_control()
        {
            new AudioProxy(null, "AudioManagement").RequestSetSpeakerVolume(0u, false, 12);

            AudioManagerViewModel viewModel = ConnectedViewModel(vm => vm.MuteLoudspeaker && vm.Volume == 5 && vm.VolumeControlEnabled);

            Assert.True(viewModel.VolumeControlEnabled);
            Assert.Equal(string.Empty, viewModel.ErrorText);
            Assert.Equal(5, viewModel.Volume);
            Assert.True(viewModel.MuteLoudspeaker);
        }

        [Theory]
        [InlineData("2.0", "This program can only run against version 1 of TALRELIA Hub. Please reinstall.")]
        [InlineData("not a version", "Cannot connect to TALRELIA Connector Hub. Retrying...")]
        public void A_hub_that_cannot_serve_leaves_the_control_disabled(string apiVersion, string expected)
        {
            Environment.SetEnvironmentVariable("TALRELIA_HUB_API_VERSION", apiVersion);
            try
            {
                AudioManagerViewModel viewModel = ConnectedViewModel(vm => vm.ErrorText == expected);

                Assert.Equal(expected, viewModel.ErrorText);
                Assert.False(viewModel.VolumeControlEnabled);
            }
            finally
            {
                // Cleared in the finally so that a failing assert does not leave the version set
                // for the tests that run after this one.
                Environment.SetEnvironmentVariable("TALRELIA_HUB_API_VERSION", null);
            }
        }
    }
}
