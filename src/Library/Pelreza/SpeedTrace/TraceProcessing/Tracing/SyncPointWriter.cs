/*
 * Records sync points while a trace is processed. Each time the traced data grows by another
 * block, it appends a byte offset to the position file and a snapshot of every thread's call stack
 * to a companion file with the .sem suffix. Write decides when a block boundary is crossed,
 * _writeStack lays out one snapshot record, and _getStackLength sizes that record in advance. If
 * the target file already exists, the writer stays inactive and nothing is opened.
 */
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
    public class SyncPointWriter

    {

        private BinaryWriter positionFile;
        private BinaryWriter stackFile;

        public uint BlockSize { get { return blockSize; } set { blockSize = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }

        public SyncPointWriter(string fullPath)
        {

            

                if (File.Exists(fullPath))
                {
                    IsActive = false;
                    return;
                }
                else
                {
                    IsActive = true;
                }

                positionPath = fullPath;
            stackPath = fullPath + ".sem";


                FileStream sf = new FileStream(positionPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1048576);
            positionFile = new BinaryWriter(sf);

                FileStream ff = new FileStream(stackPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1048576);
            stackFile = new BinaryWriter(ff);

            // The first threshold is taken from BlockSize here, so a later change to BlockSize
            // only affects thresholds set after the first sync point.
            sizeToWrite = BlockSize;
        }


        private bool isActive;
        private long sizeToWrite;


        private string positionPath = "";
        private string stackPath = "";
        private uint blockSize = 1024 * 1024 * 1;
        public bool Write(TraceItem lastTraceItem, TraceItem item, HashtableEx<uint,ThreadInfo> currentStacks)
        {
            if (IsActive)
            {
                // Positions count 4-byte items, so multiplying by 4 gives bytes. With BlockSize
                // 1,048,576, position 262,144 gives exactly 1,048,576, which writes a sync point
                // and moves the threshold to 2,097,152.
                long TotalSizeWritten = 4L * lastTraceItem.Position;
                if (TotalSizeWritten >= sizeToWrite)
                {
                    _write(item);
                    _writeStack(lastTraceItem, item, currentStacks);
                    sizeToWrite = TotalSizeWritten + (long)BlockSize;
                    return true;
                }
            }
            return false;
        }
        private void _write(TraceItem a)
        {
            long byteOffset = 4L * a.Position;
            positionFile.Write(byteOffset);
        }

        private void _writeStack(TraceItem a, TraceItem b, HashtableEx<uint,ThreadInfo> e)
        {

            // For example, two threads with stacks of 3 and 1 entries give 5 + 3 = 8, so d is 16
            // words, then 64 bytes, and the leading word is 64 | 13 = 77.
            int d = 8 + _getStackLength(e); //Each thread id has 4 bytes and each thread's stack has an info that specifies the stack length too,  whichis 4 bytes and there is threadid * 2 corespondingly  plus 8 is extra info for this stack info.
            d = d * 4; // each item has 4 bytes so the stack length that we should specify also needs to be multiplied by 4.
            this.stackFile.Write(d | 13);
            this.stackFile.Write(b.rawTimeStamp); // write the time, since time value is long, it should occupy 2 ints 
            this.stackFile.Write(d);//again for reading backward
            int threadCount = 0;
            // Threads without a stack are not counted, which matches the skip in the loop below.
            foreach (uint tid in e.Keys)
            {
                if (e[tid].CallTreeCallStack != null)
                    threadCount++;
            }
            this.stackFile.Write(threadCount);

            this.stackFile.Write(b.rawTimeStamp);
            this.stackFile.Write(0);
            foreach (uint tid in e.Keys)
            {
                Stack stackItems = e[tid].CallTreeCallStack;
                if (stackItems == null)
                    continue;
                // Each thread block holds its stack count plus 2 words, for this count and the
                // thread id. The method ids follow from the bottom of the stack to the top, since
                // ToArray lists the top first.
                this.stackFile.Write(stackItems.Count + 2);
                this.stackFile.Write((int)tid);
                object[] _stacks = stackItems.ToArray();
                for (int i = 0; i < _stacks.Length; i++)
                {

                    CallTreeNode item = _stacks[_stacks.Length - 1 - i] as CallTreeNode;
                    this.stackFile.Write(item.RawData.MethodId);
                }
            }
            // When a previous item exists, a further four-word record follows: the thread id
            // shifted left by 4 and tagged with 8, the high half of its timestamp, and two zeros.
            // d does not include these four words.
            if (a != null)
            {
                uint hiTime;
                hiTime = (uint)(a.rawTimeStamp >> 32);
                uint threadId = a.threadId;

                this.stackFile.Write((threadId << 4) | 8u);
                this.stackFile.Write(hiTime);
                this.stackFile.Write((uint)0);
                this.stackFile.Write((uint)0);
            }

        }

        /// <summary>
        /// Threads whose stack is null are skipped here and in _writeStack, so the
        /// two loops must agree for d to be right.
        /// </summary>
        private int _getStackLength(HashtableEx<uint,ThreadInfo> e)
        {
            int d = 0;
            foreach (uint i in e.Keys)
            {
                Stack stackItems = e[i].CallTreeCallStack;
                if (stackItems != null)
                {
                    d += 2;
                    d += stackItems.Count;
                }
            }
            return d;
        }

        /// <summary>
        /// Closes both files without writing a final sync point.
        /// </summary>
        public void Close()
        {
            if (IsActive)
            {
                positionFile.Close();
                stackFile.Close();
            }
        }
        /// <summary>
        /// Marks the writer inactive first, then closes and deletes both files, ignoring errors at
        /// each stage.
        /// </summary>
        internal void Discard()
        {
            if (IsActive)
            {
                IsActive = false;
                try
                {
                    positionFile.Close();
                    stackFile.Close();
                }
                catch { }

                try
                {
                    File.Delete(positionPath);
                    File.Delete(stackPath);
                }
                catch { }

            }
        }
    }
}
