using System.Collections.Generic;

namespace Core.Tests
{
    /// <summary>BaseCore whose queued procedures are recorded instead of run.</summary>
    internal class RecordingCore : BaseCore
    {
        public readonly List<int> Queued = new List<int>();
        public RecordingCore(CoreForm form) : base(form) { }
        public override void queueProcedureLines2(int clickEvent, int callCommandID = 0, int passedInAppID = 0) => Queued.Add(clickEvent);
    }
}
