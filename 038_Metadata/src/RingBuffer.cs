namespace Metadata
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Fixed-size circular buffer of events.
    /// </summary>
    public class RingBuffer<T> where T : new()
    {
        /// <summary>
        /// Slot count equals bufferLength, but one slot always stays empty so a full buffer can be
        /// told apart from an empty one; the usable capacity is bufferLength - 1.
        /// </summary>
        private T[] _internalBuffer;
        /// <summary>
        /// Index of the most recently written slot, not the next free one; -1 after Reset.
        /// </summary>
        private int _tailPointer;
        /// <summary>
        /// Index of the slot read last; the next element to read sits one position after it.
        /// </summary>
        private int _headPointer;
        private int _bufferLength;
        /// <summary>
        /// Create a ring buffer object
        /// </summary>
        /// <param name="bufferLength"></param>
        public RingBuffer(int bufferLength)
        {
            _bufferLength = bufferLength;
            _internalBuffer = new T[bufferLength];
            // Both pointers start at -1, so the first Enqueue writes slot 0 and Count reads 0.
            Reset();
        }
        /// <summary>
        /// Add an event to this buffer
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool Enqueue(T t)
        {
            // Full check: advancing the tail onto the head would make full look like empty. Before
            // the first dequeue the head is -1, which the tail never reaches, so there the buffer
            // is full once the tail sits on the last slot (length items).
            int nextPosition = (_tailPointer + 1) % _bufferLength;
            if (nextPosition == _headPointer || (_headPointer == -1 && _tailPointer == _bufferLength - 1))
            {
                // The event is dropped rather than overwriting unread data.
                return false;
            }

            _tailPointer = (_tailPointer + 1) % _bufferLength;
            _internalBuffer[_tailPointer] = t;

            return true;
        }
        /// <summary>
        /// Get all events and clear internal buffer
        /// </summary>
        /// <returns></returns>
        public T[] ToArray()
        {
            // Count is taken once up front; the loop then drains exactly that many, so the buffer
            // is empty afterwards.
            int count = this.Count;
            T[] allEvents = new T[count];
            int i = 0;
            for (int c = 0; c < count; c++)
            {
                var t = this.Dequeue();
                allEvents[i++] = t;
            }
            return allEvents;
        }
        /// <summary>
        /// Add events until the buffer is full
        /// </summary>
        internal void Enqueue(List<T> events)
        {
            // Events past the point where the buffer fills are silently skipped; the caller gets
            // no count of how many were taken.
            int i = 0;
            while (i < events.Count)
            {
                int nextPosition = (_tailPointer + 1) % _bufferLength;
                if (nextPosition == _headPointer || (_headPointer == -1 && _tailPointer == _bufferLength - 1))
                {
                    break;
                }

                _internalBuffer[nextPosition] = events[i];
                _tailPointer = nextPosition;
                i++;
            }
        }
        /// <summary>
        /// Get and remove an event; the queue is dequeue
        /// </summary>
        /// <returns></returns>
        public T Dequeue()
        {
            int nextPosition = (_headPointer + 1) % _bufferLength;
            // Empty when head has caught up with tail; default(T) is returned instead of throwing,
            // so callers cannot tell an empty buffer from a stored default value.
            if (_headPointer == _tailPointer)
            {
                return default(T);
            }
            _headPointer = nextPosition;
            var t = _internalBuffer[_headPointer];
            // Clears the slot so the buffer does not keep the reference alive after it has been
            // handed out.
            _internalBuffer[_headPointer] = default(T);
            return t;
        }
        /// <summary>
        /// number of events in this queue
        /// </summary>
        public int Count
        {
            get
            {
                // Tail minus head with wraparound: length 10, head 8, tail 2 gives -6 + 10 = 4
                // items.
                int tmp = _tailPointer - _headPointer;
                if (tmp > 0)
                {
                    return tmp;
                }
                else if (tmp < 0)
                {
                    tmp += _bufferLength;
                    return tmp;
                }
                return tmp;
            }
        }

        /// <summary>
        /// re-init pointer
        /// </summary>
        public void Reset()
        {
            _tailPointer = -1;
            _headPointer = -1;
        }


    }
}
