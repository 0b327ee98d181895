/*
 * Reads a file of call-tree records into a map keyed by id, and turns one node's chain of parents
 * into a stack of function ids that pass the focus filter. Each record is an Int32 id, an Int64
 * function id and an Int32 parent id. ReadRecords builds the map that BuildFocusStack then walks,
 * together with function lookups by id and by fully qualified name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    internal sealed class ObjectDetailsNode
    {
        private long offset;

        public int Id;

        public long FunctionId;

        public int ParentId;

        /// <summary>The size of the object allocated at this site (set on the per-object copies the details list shows).</summary>
        public uint Size;

        public ObjectDetailsNode()
        {
        }

        public long Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        /// <summary>
        /// Copies the tree fields only; Size stays zero on the clone for the caller to set.
        /// </summary>
        public ObjectDetailsNode Clone()
        {
            ObjectDetailsNode clone = new ObjectDetailsNode();
            clone.Offset = this.Offset;
            clone.ParentId = this.ParentId;
            clone.FunctionId = this.FunctionId;
            clone.Id = this.Id;
            return clone;
        }

        public static Dictionary<long, ObjectDetailsNode> ReadRecords(FileStream stream)
        {
            Dictionary<long, ObjectDetailsNode> recordsById = new Dictionary<long, ObjectDetailsNode>();
            // Any failed read, including end of file or a stream under four bytes, ends parsing
            // and returns the records read so far; a repeated id keeps its last record. The reader
            // is not disposed, so the stream stays open for the caller.
            try
            {
                BinaryReader binaryReader = new BinaryReader(stream);
                byte magic = binaryReader.ReadByte();
                byte version = binaryReader.ReadByte();
                binaryReader.ReadByte();
                binaryReader.ReadByte();
                // The four-byte header is skipped only when its first byte is the expected marker
                // and its version is at most 16; otherwise the stream rewinds and those bytes are
                // read as part of the first record.
                if (magic != 241 || version > 16)
                {
                    binaryReader.BaseStream.Seek(0L, SeekOrigin.Begin);
                }
                while (true)
                {
                    ObjectDetailsNode node = new ObjectDetailsNode
                    {
                        Id = binaryReader.ReadInt32(),
                        FunctionId = binaryReader.ReadInt64(),
                        ParentId = binaryReader.ReadInt32()
                    };
                    recordsById[(long)node.Id] = node;
                }
            }
            catch (Exception)
            {
            }
            return recordsById;
        }

        public Stack<long> BuildFocusStack(Dictionary<long, ObjectDetailsNode> nodes, Dictionary<long, Pelreza.RuntimeAnalyzer.FunctionInfo> functions, Dictionary<string, Pelreza.RuntimeAnalyzer.FunctionInfo> functionsByName)
        {
            List<long> functionIds = new List<long>();
            ObjectDetailsNode node = this;
            // Walks from this node up through parent ids until a parent is missing from the map,
            // collecting the innermost frame first. A node whose function id is unknown adds
            // nothing, and a known one is replaced by the function registered under the same full
            // name.
            do
            {
                if (functions.TryGetValue(node.FunctionId, out FunctionInfo functionInfo))
                {
                    if (functionsByName.TryGetValue(functionInfo.FullQualifiedMethodName, out FunctionInfo namedFunction))
                    {
                        functionInfo = namedFunction;
                        functionIds.Add(functionInfo.FunctionId);
                    }
                    else
                    {
                        functionIds.Add(node.FunctionId);
                    }
                }
                if (!nodes.TryGetValue((long)node.ParentId, out node))
                {
                    node = null;
                }
            }
            while (node != null);
            List<FunctionInfo> frameFunctions = new List<FunctionInfo>();
            foreach (long functionId in functionIds)
            {
                if (!functions.TryGetValue(functionId, out FunctionInfo frameFunction))
                {
                    // Ids missing from the function map get a placeholder FunctionInfo built from
                    // the id text.
                    frameFunction = new FunctionInfo(functionId.ToString() + "///");
                }
                else if (functionsByName.TryGetValue(frameFunction.FullQualifiedMethodName, out FunctionInfo namedFunction))
                {
                    frameFunction = namedFunction;
                }
                frameFunctions.Add(frameFunction);
            }
            FunctionInfo previous = null;
            List<long> focusedIds = new List<long>();
            // Scans from outermost to innermost and keeps each frame that matches the focus
            // filter, plus the frame directly inside a matching one: for A(match), B, C, D(match),
            // it keeps A, B and D.
            for (int index = frameFunctions.Count - 1; index >= 0; index--)
            {
                FunctionInfo current = frameFunctions[index];
                if (current != null)
                {
                    if (current.IsMatchingFocusFilter)
                    {
                        focusedIds.Add(functionIds[index]);
                    }
                    else if (previous != null && previous.IsMatchingFocusFilter)
                    {
                        focusedIds.Add(functionIds[index]);
                    }
                    previous = current;
                }
            }
            // focusedIds runs outermost first. Stack pushes in that order, so the frame nearest this
            // node pops first.
            return new Stack<long>(focusedIds);
        }
    }
}
