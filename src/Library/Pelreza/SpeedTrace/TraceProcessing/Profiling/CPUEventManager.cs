using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// Collects the CPU time samples of the call tree nodes: consecutive samples of the same thread
    /// and method closer than the cumulation interval are summed into one event. With
    /// CPUEventFileName set, the events are written to that file (".cpuevts"), CPUTimeEvent.EntryLength
    /// bytes each.
    /// </summary>
    public class CPUEventManager
    {
        private readonly long _cumulationInterval;
        private string _fileName;
        private BinaryWriter _writer;
        private CPUTimeEvent _pending;

        public CPUEventManager(long cumulationInterval)
        {
            _cumulationInterval = cumulationInterval;
        }

        public string CPUEventFileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                _writer = new BinaryWriter(new FileStream(value, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1 << 20));
            }
        }

        public void Add(CPUTimeEvent cpuEvent)
        {
            if (_pending != null && _pending.threadID == cpuEvent.threadID && _pending.methodID == cpuEvent.methodID
                && cpuEvent.timeStamp - _pending.timeStamp < _cumulationInterval)
            {
                _pending.cycles += cpuEvent.cycles;
                _pending.numberOfCPUEvents += cpuEvent.numberOfCPUEvents;
                if (cpuEvent.startPosition < _pending.startPosition)
                    _pending.startPosition = cpuEvent.startPosition;
                if (cpuEvent.endPosition > _pending.endPosition)
                    _pending.endPosition = cpuEvent.endPosition;
                return;
            }
            Write(_pending);
            _pending = cpuEvent.Clone();
        }

        private void Write(CPUTimeEvent cpuEvent)
        {
            if (cpuEvent == null || _writer == null)
                return;
            _writer.Write(cpuEvent.threadID);
            _writer.Write(cpuEvent.timeStamp);
            _writer.Write(cpuEvent.cycles);
            _writer.Write(cpuEvent.startPosition);
            _writer.Write(cpuEvent.endPosition);
            _writer.Write(cpuEvent.numberOfCPUEvents);
            _writer.Write(cpuEvent.methodID);
        }

        public void Close()
        {
            Write(_pending);
            _pending = null;
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }
    }
}
