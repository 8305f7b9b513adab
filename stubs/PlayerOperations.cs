// Stand-in for STM.OperationInterfaces, the media player's operations that CVisualPlayer calls
// through its PlayerInterface. The player is a host program and is not rebuilt: StandInPlayer
// holds what it is told and writes each operation it receives as one line to standard output.
using System;
using System.Collections.Generic;
using NCommon;

namespace STM.OperationInterfaces
{
    public interface IPlayerOperations
    {
        void GetBookmarkPosition(int bookmark, ref long position);
        uint GetPropertyContainer();
        void SetPropertyInt(TProperty property, long value, uint container);
        void EventCall(TEventCall call, ref TError error, uint container);
        void EnablePauseBookmark(long first, long last);
        void DisablePauseBookmarks();
    }

    public class StandInPlayer : IPlayerOperations
    {
        private readonly long[] _bookmarks;
        // Container 0 is the player's own properties; GetPropertyContainer hands out the others.
        private readonly List<Dictionary<TProperty, long>> _containers =
            new List<Dictionary<TProperty, long>> { new Dictionary<TProperty, long>() };

        public StandInPlayer(params long[] bookmarkPositions)
        {
            _bookmarks = bookmarkPositions;
        }

        public long Position { get; private set; }
        public TEventCall? State { get; private set; }
        public int SpeakCount { get; private set; }
        public long[] PauseLimits { get; private set; }

        public long GetProperty(TProperty property, uint container)
        {
            long value;
            return _containers[(int)container].TryGetValue(property, out value) ? value : 0;
        }

        public void GetBookmarkPosition(int bookmark, ref long position)
        {
            position = _bookmarks[bookmark];
            Report("GetBookmarkPosition " + bookmark + " = " + position);
        }

        public uint GetPropertyContainer()
        {
            _containers.Add(new Dictionary<TProperty, long>());
            Report("GetPropertyContainer = " + (_containers.Count - 1));
            return (uint)(_containers.Count - 1);
        }

        public void SetPropertyInt(TProperty property, long value, uint container)
        {
            _containers[(int)container][property] = value;
            Report("SetPropertyInt " + property + " = " + value + " in " + container);
        }

        public void EventCall(TEventCall call, ref TError error, uint container)
        {
            switch (call)
            {
                case TEventCall.etcSetBookMark:
                    Position = GetProperty(TProperty.prRESERVED_VALUE_1, container);
                    break;
                case TEventCall.etcCall_TTSman:
                    SpeakCount++;
                    break;
                default:
                    State = call;
                    break;
            }
            Report("EventCall " + call + " with " + container + ": position " + Position);
        }

        public void EnablePauseBookmark(long first, long last)
        {
            PauseLimits = new long[] { first, last };
            Report("EnablePauseBookmark " + first + " " + last);
        }

        public void DisablePauseBookmarks()
        {
            PauseLimits = null;
            Report("DisablePauseBookmarks");
        }

        private static void Report(string operation)
        {
            Console.WriteLine("player: " + operation);
        }
    }
}
