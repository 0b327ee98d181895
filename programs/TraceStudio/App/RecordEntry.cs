/*
 * Builds a record from a '~'-separated list of key=value pairs, keeping three recognized keys in
 * string fields and stamping the local time of creation. RecordComparer orders records by one of
 * those fields or by the timestamp, chosen through SortKey, and multiplies every result by
 * SortDirection, so its default of -1 sorts descending.
 */
using System;
using System.Collections;

namespace App
{
    public class RecordEntry
    {
        public string FieldOne;
        public string FieldTwo;
        public string FieldThree;

        public RecordEntry(string data)
        {
            Parse(data);
            StampNow();
        }

        public DateTime Timestamp;

        public void StampNow()
        {
            Timestamp = DateTime.Now;
        }

        private void Parse(string data)
        {
            // For "a=1~b=2" the pairs are "a=1" and "b=2"; a pair without '=' makes parts[1] throw
            // IndexOutOfRangeException, and text after a second '=' is dropped.
            var pairs = data.Split('~');
            foreach (string pair in pairs)
            {
                var parts =
                    pair.Split('=');
                var key = parts[0];
                var value = parts[1];

                // Unrecognized keys are ignored, and a repeated key keeps its last value.
                if (key == StringResources.DecodeString(81088))
                {
                    FieldOne = value;
                }
                else if (key == StringResources.DecodeString(81105))
                {
                    FieldThree = value;
                }
                else if (key == StringResources.DecodeString(81120))
                {
                    FieldTwo = value;
                }
            }
        }
    }

    class RecordComparer : IComparer
    {
        /// <summary>
        /// Defaults to the key that compares FieldOne.
        /// </summary>
        public string SortKey = StringResources.DecodeString(80583);
        /// <summary>
        /// Multiplying by -1 reverses the comparison, so "a" vs "b" gives 1 and "b" sorts first;
        /// set 1 for ascending order.
        /// </summary>
        public int SortDirection = -1;

        public int Compare(object x, object y)
        {
            // Arguments that are not RecordEntry become null, and reading their fields then throws
            // NullReferenceException.
            var first = x as RecordEntry;
            var second = y as RecordEntry;

            var sortKey = SortKey;
            if (sortKey == StringResources.DecodeString(80583))
            {
                return String.Compare(first.FieldOne,
                    second.FieldOne) * SortDirection;
            }
            if (sortKey == StringResources.DecodeString(80612))
            {
                return String.Compare(first.FieldTwo,
                       second.FieldTwo) * SortDirection;
            }
            if (sortKey == StringResources.DecodeString(80647))
            {
                return String.Compare(first.FieldThree,
                    second.FieldThree) * SortDirection;
            }
            if (sortKey == StringResources.DecodeString(80688))
            {
                return DateTime.Compare(first.Timestamp,
                        second.Timestamp) *
                    SortDirection;
            }

            // Reached when SortKey matches none of the four recognized keys.
            throw new InvalidOperationException();
        }
    }
}
