/*
 * Tests the location-changed events on the visual player. Moving a shown video form raises only
 * the event for that video's track type, and the sender is the player itself. A subscriber that is
 * a form on another thread is called on that form's own thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using NCommon;

namespace VisualPlayer.Tests
{
    public class LocationEventTests
    {
        [Fact]
        public void MovedVideoTellsTheSubscribersOfItsTrackKind()
        {
            using (Host host = new Host())
            {
                List<string> calls = new List<string>();
                CVisualPlayer.VisualPlayerCallbackEventHandler removed = (sender, e) => calls.Add("removed");
                // The throwing handler is added first. The assertions below expect the next
                // handler still to run and the move to finish without an exception.
                host.Visual.ProgramTrackVideoLocationChanged += (sender, e) => { throw new InvalidOperationException(); };
                host.Visual.ProgramTrackVideoLocationChanged += (sender, e) => calls.Add(sender == host.Visual ? "program" : "other");
                host.Visual.VideoStreamLocationChanged += (sender, e) => calls.Add(sender == host.Visual ? "stream" : "other");
                // This handler is removed again right away, so "removed" must never show up in
                // calls.
                host.Visual.VideoStreamLocationChanged += removed;
                host.Visual.VideoStreamLocationChanged -= removed;
                Form program = host.ShowVideo(Host.Video(1));
                Form stream = host.ShowVideo(Host.Video(2, track: TAVQTrackType.avqtVideostream));
                // Clears any calls made while the two videos were being shown, so only the moves
                // below count.
                calls.Clear();

                // Moving the program-track video raises only ProgramTrackVideoLocationChanged. The
                // expected list is a single "program".
                program.Location = new Point(program.Left + 30, program.Top + 10);
                Assert.Equal(new[] { "program" }, calls);

                calls.Clear();
                stream.Location = new Point(stream.Left + 30, stream.Top + 10);
                Assert.Equal(new[] { "stream" }, calls);
            }
        }

        /// <summary>
        /// Form that records the managed id of the thread its handler ran on.
        /// </summary>
        private class Subscriber : Form
        {
            public int CalledOnThread;

            public void VideoMoved(object sender, EventArgs e)
            {
                CalledOnThread = Thread.CurrentThread.ManagedThreadId;
            }
        }

        [Fact]
        public void ControlSubscriberIsCalledOnItsOwnThread()
        {
            using (Host host = new Host())
            {
                Subscriber subscriber = null;
                // Set once the subscriber is shown on its own thread, so the form exists before
                // the test subscribes it.
                ManualResetEvent running = new ManualResetEvent(false);
                Thread other = new Thread(() =>
                {
                    subscriber = new Subscriber();
                    subscriber.Shown += (sender, e) => running.Set();
                    Application.Run(subscriber);
                });
                other.Start();
                // Waits at most 5 seconds for the form thread to start and show the form.
                Assert.True(running.WaitOne(5000));
                host.Visual.ProgramTrackVideoLocationChanged += subscriber.VideoMoved;
                Form video = host.ShowVideo(Host.Video(1));

                video.Location = new Point(video.Left + 30, video.Top);

                // The value is read right after the move, with no waiting, so the handler has
                // already run on the other thread by this point.
                Assert.Equal(other.ManagedThreadId, subscriber.CalledOnThread);
                // Close has to run on the form's own thread. Closing the form passed to
                // Application.Run ends that thread's message loop, so Join can return.
                subscriber.BeginInvoke(new Action(subscriber.Close));
                Assert.True(other.Join(5000));
            }
        }
    }
}
