/*
 * Orders SortPair items for a non-generic sort: Compare casts both arguments, picks one branch by
 * matching SortField against codes looked up from StringTable, and returns a negative, zero or
 * positive result. Each pair holds a Current and a Baseline record; one set of branches reads
 * Current and falls back to Baseline, while a mirrored set reads Baseline and falls back to
 * Current. The primary key is Id with Order, Duration, Page, Category, Description, Size or a
 * computed difference, and it is scaled by SortDirection. The two public fields are the only
 * state, and every comparison reads them, so set both before a sort starts and leave them
 * unchanged until it ends.
 */
using System.Collections;

namespace Metadata
{
    /// <summary>
    /// Stateless apart from its two public fields, so one instance can be reused across sorts once
    /// SortField and SortDirection are set for each.
    /// </summary>
    public class RecordComparer : IComparer
    {
        /// <summary>
        /// Selects the branch Compare takes, and it must equal one of the StringTable codes tested
        /// there. The default is one of the two codes of the first branch, so an untouched comparer
        /// orders by Id, then Order, reading Current before Baseline.
        /// </summary>
        public string SortField = StringTable.GetCode( 4347 );
        /// <summary>
        /// Every primary-key result is multiplied by this value. With 1, a smaller key returns -1
        /// and sorts first; with -1, the same case returns 1 and the larger key sorts first.
        /// </summary>
        public int SortDirection = 1;

        /// <summary>
        /// Returns the result of the first branch whose code matches SortField. Within a branch,
        /// each pair reduces to one record (or one value per record) and the pairs are compared on
        /// that. A SortField that matches no code falls through to the final zero, which makes all
        /// items compare equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            // The direct casts throw InvalidCastException for any argument that is not a SortPair.
            // A null argument passes the cast, but the first member access on it throws
            // NullReferenceException.
            SortPair cp1 = (SortPair )x;
            SortPair cp2 = (SortPair )y;

            // Id-then-Order ordering, reading Current when present, else Baseline. The four nested
            // cases below cover each mix of missing Current sides and differ only in which record
            // is read for each pair.
            if ( SortField == StringTable.GetCode( 4312 ) || SortField == StringTable.GetCode( 4347 ) )
            {
                // When cp1 has no Current, its Baseline stands in; the same choice is made for cp2
                // one level down.
                if(cp1.Current==null)
                {
                    if(cp2.Current==null)
                    {
                        // Example with SortDirection -1: Baseline Ids 5 and 7 give 5 < 7, so -1 *
                        // -1 = 1 and the Id 7 pair sorts first.
                        if(cp1.Baseline.Id<
                            cp2.Baseline.Id)
                        {
                            return -1*SortDirection;
                        }
                        // Equal Ids fall through to Order, which is also scaled by SortDirection.
                        // Example: Id 12 on both, Orders 3 and 1, direction 1 gives 1, so the
                        // Order 1 item comes first.
                        if(cp1.Baseline.Id==
                            cp2.Baseline.Id)
                        {
                            if(cp1.Baseline.Timing.Order<
                                cp2.Baseline.Timing.Order)
                            {
                                return -1*SortDirection;
                            }
                            else if(cp1.Baseline.Timing.Order==
                                cp2.Baseline.Timing.Order)
                            {
                                // Same Id and same Order counts as equal, and the sort is then
                                // free to place either pair first.
                                return 0;
                            }
                            else
                            {
                                return SortDirection;
                            }
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                    else
                    {
                        // cp1 has only a Baseline while cp2 has a Current, so cp1's Baseline
                        // record is compared with cp2's Current record on the same Id and Order
                        // keys.
                        if(cp1.Baseline.Id<
                            cp2.Current.Id)
                        {
                            return -1*SortDirection;
                        }
                        if(cp1.Baseline.Id==
                            cp2.Current.Id)
                        {
                            if(cp1.Baseline.Timing.Order<
                                cp2.Current.Timing.Order)
                            {
                                return -1*SortDirection;
                            }
                            else if(cp1.Baseline.Timing.Order==
                                cp2.Current.Timing.Order)
                            {
                                return 0;
                            }
                            else
                            {
                                return SortDirection;
                            }
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                }
                else
                {
                    // cp1 has a Current here, so it is read; cp2 still falls back to Baseline when
                    // its Current is missing.
                    if(cp2.Current==null)
                    {
                        if(cp1.Current.Id<
                            cp2.Baseline.Id)
                        {
                            return -1*SortDirection;
                        }
                        if(cp1.Current.Id==
                            cp2.Baseline.Id)
                        {
                            if(cp1.Current.Timing.Order<
                                cp2.Baseline.Timing.Order)
                            {
                                return -1*SortDirection;
                            }
                            else if(cp1.Current.Timing.Order==
                                cp2.Baseline.Timing.Order)
                            {
                                return 0;
                            }
                            else
                            {
                                return SortDirection;
                            }
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                    else
                    {
                        // Both pairs have a Current, so the Baseline side plays no part in this
                        // comparison.
                        if(cp1.Current.Id<
                            cp2.Current.Id)
                        {
                            return -1*SortDirection;
                        }
                        if(cp1.Current.Id==
                            cp2.Current.Id)
                        {
                            if(cp1.Current.Timing.Order<
                                cp2.Current.Timing.Order)
                            {
                                return -1*SortDirection;
                            }
                            else if(cp1.Current.Timing.Order==
                                cp2.Current.Timing.Order)
                            {
                                return 0;
                            }
                            else
                            {
                                return SortDirection;
                            }
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                }
            }
            else if ( SortField == StringTable.GetCode( 4382 ) || SortField == StringTable.GetCode( 4423 ) )
            {
                // Duration ordering on the same Current-else-Baseline choice. l1 and l2 hold the
                // durations and l3 and l4 hold the Ids used for tie-breaking.
                long l1 = 0, l2 = 0, l3 = 0, l4 = 0 ;
                // Each pair's duration and Id are taken from the same record, so the tie-break Id
                // always belongs to the record whose duration was compared.
                if( cp1.Current == null )
                {
                    l1 = cp1.Baseline.Timing.Duration;
                    l3 = cp1.Baseline.Id;
                }
                else
                {
                    l1 = cp1.Current.Timing.Duration;
                    l3 = cp1.Current.Id ;
                }
                if(cp2.Current==null)
                {
                    l2 = cp2.Baseline.Timing.Duration;
                    l4 = cp2.Baseline.Id ;
                }
                else
                {
                    l2 = cp2.Current.Timing.Duration;
                    l4 = cp2.Current.Id ;
                }
                // Only the duration comparison is scaled by SortDirection.
                if(l1<l2)
                {
                    return -1*SortDirection;
                }
                else if(l1==l2)
                {
                    // Ties are broken by ascending Id whatever the direction. Example: durations
                    // 30 and 30 with Ids 9 and 4 return 1 for both directions, so Id 4 stays ahead
                    // of Id 9.
                    if(l3<l4)
                    {
                        return -1;
                    }
                    else if(l3==l4)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return SortDirection;
                }
            }
            else if ( SortField == StringTable.GetCode( 4464 ) )
            {
                // Page ordering reads Current on both pairs, with no fallback to Baseline.
                string s1 = cp1.Current.Page;
                string s2 = cp2.Current.Page;
                // Multiplying the sign of string.Compare by SortDirection reverses text order for
                // -1. string.Compare treats a null as less than any string and two nulls as equal.
                int i = string.Compare(s1,s2)*SortDirection;

                // Identical page text is tie-broken by ascending Current Id, unaffected by
                // SortDirection.
                if(i==0)
                {
                    if(cp1.Current.Id<
                        cp2.Current.Id)
                    {
                        return -1;
                    }
                    else if(cp1.Current.Id==
                        cp2.Current.Id)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return i;
                }
            }
            else if ( SortField == StringTable.GetCode( 4491 ) )
            {
                // Category ordering. A pair without a Current keeps an empty string in place of
                // its category but contributes its Baseline Id for the tie-break.
                string s1 = "";
                string s2 = "";
                long l1 = 0, l2 = 0 ;
                // Text and Id come from Current when it exists; otherwise only the Id is taken,
                // from Baseline.
                if(cp1.Current != null)
                {
                    s1 = cp1.Current.Category;
                    l1 = cp1.Current.Id;
                }
                else
                {
                    l1 = cp1.Baseline.Id;
                }
                if(cp2.Current != null)
                {
                    s2 = cp2.Current.Category;
                    l2 = cp2.Current.Id;
                }
                else
                {
                    l2 = cp2.Baseline.Id;
                }
                // Scaling by SortDirection applies to the text comparison only.
                int i = string.Compare(s1,s2)*SortDirection;

                // Equal text, including two pairs that both lack a Current, is settled by
                // ascending Id regardless of direction.
                if( i == 0 )
                {
                    if(l1<l2)
                    {
                        return -1;
                    }
                    else if(l1==l2)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return i;
                }
            }
            else if ( SortField == StringTable.GetCode( 4536 ) )
            {
                // Same scheme as the category branch, using Description. A pair without a Current
                // compares with an empty string for its text and with its Baseline Id for ties.
                string s1 = "";
                string s2 = "";
                long l1 = 0, l2 = 0 ;
                if(cp1.Current != null)
                {
                    s1 = cp1.Current.Description;
                    l1 = cp1.Current.Id;
                }
                else
                {
                    l1 = cp1.Baseline.Id;
                }
                if(cp2.Current != null)
                {
                    s2 = cp2.Current.Description;
                    l2 = cp2.Current.Id;
                }
                else
                {
                    l2 = cp2.Baseline.Id;
                }
                // Example with SortDirection -1: if string.Compare returns a negative value, i
                // becomes positive and the pair with the later description sorts first.
                int i = string.Compare(s1,s2)*SortDirection;

                // Tie-break on the Id chosen above, in ascending order for both directions.
                if( i == 0 )
                {
                    if(l1<l2)
                    {
                        return -1;
                    }
                    else if(l1==l2)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return i;
                }
            }
            else if ( SortField == StringTable.GetCode( 4585 ) )
            {
                // Size ordering reads Current.Timing.Size on both pairs, with no fallback to
                // Baseline.
                if(cp1.Current.Timing.Size<
                    cp2.Current.Timing.Size)
                {
                    return -1*SortDirection;
                }
                else if(cp1.Current.Timing.Size==
                    cp2.Current.Timing.Size)
                {
                    // Equal sizes are ordered by ascending Current Id, independent of
                    // SortDirection.
                    if(cp1.Current.Id<
                        cp2.Current.Id)
                    {
                        return -1;
                    }
                    else if(cp1.Current.Id==
                        cp2.Current.Id)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return SortDirection;
                }
            }
            else if ( SortField == StringTable.GetCode( 4608 ) || SortField == StringTable.GetCode( 4641 ) )
            {
                // Mirror of the first branch: Id-then-Order ordering, reading Baseline when
                // present, else Current.
                if(cp1.Baseline==null)
                {
                    // Neither pair has a Baseline, so both Current records are compared.
                    if(cp2.Baseline==null)
                    {
                        if(cp1.Current.Id<
                            cp2.Current.Id)
                        {
                            return -1*SortDirection;
                        }
                        if(cp1.Current.Id==
                            cp2.Current.Id)
                        {
                            if(cp1.Current.Timing.Order<
                                cp2.Current.Timing.Order)
                            {
                                return -1*SortDirection;
                            }
                            else if(cp1.Current.Timing.Order==
                                cp2.Current.Timing.Order)
                            {
                                return 0;
                            }
                            else
                            {
                                return SortDirection;
                            }
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                    else
                    {
                        // cp1 lacks a Baseline but cp2 has one, so cp1's Current record is
                        // compared against cp2's Baseline record.
                        if(cp1.Current.Id<
                            cp2.Baseline.Id)
                        {
                            return -1*SortDirection;
                        }
                        if(cp1.Current.Id==
                            cp2.Baseline.Id)
                        {
                            if(cp1.Current.Timing.Order<
                                cp2.Baseline.Timing.Order)
                            {
                                return -1*SortDirection;
                            }
                            else if(cp1.Current.Timing.Order==
                                cp2.Baseline.Timing.Order)
                            {
                                return 0;
                            }
                            else
                            {
                                return SortDirection;
                            }
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                }
                else
                {
                    // cp1 has a Baseline, so it is read; cp2 falls back to Current only if its
                    // Baseline is missing.
                    if(cp2.Baseline==null)
                    {
                        if(cp1.Baseline.Id<
                            cp2.Current.Id)
                        {
                            return -1*SortDirection;
                        }
                        if(cp1.Baseline.Id==
                            cp2.Current.Id)
                        {
                            if(cp1.Baseline.Timing.Order<
                                cp2.Current.Timing.Order)
                            {
                                return -1*SortDirection;
                            }
                            else if(cp1.Baseline.Timing.Order==
                                cp2.Current.Timing.Order)
                            {
                                return 0;
                            }
                            else
                            {
                                return SortDirection;
                            }
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                    else
                    {
                        // Both pairs have a Baseline, so Current plays no part here; Id and then
                        // Order are compared, each scaled by SortDirection.
                        if(cp1.Baseline.Id<
                            cp2.Baseline.Id)
                        {
                            return -1*SortDirection;
                        }
                        if(cp1.Baseline.Id==
                            cp2.Baseline.Id)
                        {
                            if(cp1.Baseline.Timing.Order<
                                cp2.Baseline.Timing.Order)
                            {
                                return -1*SortDirection;
                            }
                            else if(cp1.Baseline.Timing.Order==
                                cp2.Baseline.Timing.Order)
                            {
                                return 0;
                            }
                            else
                            {
                                return SortDirection;
                            }
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                }
            }
            else if ( SortField == StringTable.GetCode( 4674 ) || SortField == StringTable.GetCode( 4713 ) )
            {
                // Duration ordering that prefers Baseline and falls back to Current. l1 and l2
                // hold the durations and l3 and l4 hold the matching Ids.
                long l1 = 0, l2 = 0,l3=0,l4=0 ;
                // Duration and Id are read from the same record, so a tie-break never mixes one
                // record's duration with the other record's Id.
                if( cp1.Baseline == null )
                {
                    l1 = cp1.Current.Timing.Duration;
                    l3 = cp1.Current.Id;
                }
                else
                {
                    l1 = cp1.Baseline.Timing.Duration;
                    l3 = cp1.Baseline.Id ;
                }
                if(cp2.Baseline==null)
                {
                    l2 = cp2.Current.Timing.Duration;
                    l4 = cp2.Current.Id ;
                }
                else
                {
                    l2 = cp2.Baseline.Timing.Duration;
                    l4 = cp2.Baseline.Id ;
                }
                // Only this duration comparison follows SortDirection.
                if(l1<l2)
                {
                    return -1*SortDirection;
                }
                else if(l1==l2)
                {
                    // Durations tie, so ascending Id decides whatever the direction. Example: Ids
                    // 2 and 8 return -1 for direction 1 and for -1.
                    if(l3<l4)
                    {
                        return -1;
                    }
                    else if(l3==l4)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return SortDirection;
                }
            }
            else if ( SortField == StringTable.GetCode( 4752 ) )
            {
                // Page ordering reads Baseline on both pairs, with no fallback to Current.
                string s1 = cp1.Baseline.Page;
                string s2 = cp2.Baseline.Page;
                // The sign of string.Compare is scaled by SortDirection, so -1 reverses text
                // order.
                int i = string.Compare(s1,s2)*SortDirection;

                // Identical Baseline pages are ordered by ascending Baseline Id, independent of
                // SortDirection.
                if(i==0)
                {
                    if(cp1.Baseline.Id<
                        cp2.Baseline.Id)
                    {
                        return -1;
                    }
                    else if(cp1.Baseline.Id==
                        cp2.Baseline.Id)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return i;
                }
            }
            else if ( SortField == StringTable.GetCode( 4777 ) )
            {
                // Category ordering that prefers Baseline. A pair without a Baseline compares with
                // an empty string for its category and with its Current Id for ties.
                string s1 = "";
                string s2 = "";
                long l1 = 0, l2 = 0 ;
                // Text and Id are taken from Baseline when it exists; otherwise only the Id is
                // taken, from Current.
                if(cp1.Baseline != null)
                {
                    s1 = cp1.Baseline.Category;
                    l1 = cp1.Baseline.Id;
                }
                else
                {
                    l1 = cp1.Current.Id;
                }
                if(cp2.Baseline != null)
                {
                    s2 = cp2.Baseline.Category;
                    l2 = cp2.Baseline.Id;
                }
                else
                {
                    l2 = cp2.Current.Id;
                }
                int i = string.Compare(s1,s2)*SortDirection;

                // Equal text is settled by ascending Id, unaffected by SortDirection.
                if( i == 0 )
                {
                    if(l1<l2)
                    {
                        return -1;
                    }
                    else if(l1==l2)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return i;
                }
            }
            else if ( SortField == StringTable.GetCode( 4820 ) )
            {
                // Same scheme as the Baseline category branch, using Description. A pair lacking a
                // Baseline compares with an empty string for its text and with its Current Id for
                // ties.
                string s1 = "";
                string s2 = "";
                long l1 = 0, l2 = 0 ;
                if(cp1.Baseline != null)
                {
                    s1 = cp1.Baseline.Description;
                    l1 = cp1.Baseline.Id;
                }
                else
                {
                    l1 = cp1.Current.Id;
                }
                if(cp2.Baseline != null)
                {
                    s2 = cp2.Baseline.Description;
                    l2 = cp2.Baseline.Id;
                }
                else
                {
                    l2 = cp2.Current.Id;
                }
                // Scaling by SortDirection applies only to the description comparison.
                int i = string.Compare(s1,s2)*SortDirection;

                // Tie-break on the Id chosen above, in ascending order for both directions.
                if( i == 0 )
                {
                    if(l1<l2)
                    {
                        return -1;
                    }
                    else if(l1==l2)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return i;
                }
            }
            else if ( SortField == StringTable.GetCode( 4867 ) )
            {
                // Size ordering reads Baseline.Timing.Size on both pairs, with no fallback to
                // Current.
                if(cp1.Baseline.Timing.Size<
                    cp2.Baseline.Timing.Size)
                {
                    return -1*SortDirection;
                }
                else if(cp1.Baseline.Timing.Size==
                    cp2.Baseline.Timing.Size)
                {
                    // Equal sizes fall back to ascending Baseline Id, independent of
                    // SortDirection.
                    if(cp1.Baseline.Id<
                        cp2.Baseline.Id)
                    {
                        return -1;
                    }
                    else if(cp1.Baseline.Id==
                        cp2.Baseline.Id)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return SortDirection;
                }
            }
            else if ( SortField == StringTable.GetCode( 4888 ) )
            {
                // Ordering by the value SortPair.GetDifference returns. Each call also sets its
                // ref flag, and the flags decide which comparison applies.
                bool b1=false,b2=false;
                // Both flags start false and are read only after GetDifference has returned, so
                // each flag reflects that call alone.
                long l1=cp1.GetDifference(ref b1 );
                long l2=cp2.GetDifference(ref b2 );
                // Both flags are true, so the returned values are compared, scaled by
                // SortDirection. The non-short-circuit & is harmless here because both flags are
                // already computed.
                if(b1&b2)
                {
                    if(l1<l2)
                    {
                        return -1*SortDirection;
                    }
                    else if(l1==l2)
                    {
                        // Equal differences are ordered by ascending Current Id, independent of
                        // SortDirection.
                        if(cp1.Current.Id<
                            cp2.Current.Id)
                        {
                            return -1;
                        }
                        else if(cp1.Current.Id==
                            cp2.Current.Id)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return SortDirection;
                    }
                }
                else
                {
                    // Exactly one pair is flagged. With direction 1, a flagged cp1 returns 1 and a
                    // flagged cp2 returns -1, so flagged pairs sort after unflagged ones;
                    // direction -1 puts them first.
                    if(b1)
                    {
                        return SortDirection;
                    }
                    else
                    {
                        if(b2)
                        {
                            return -1*SortDirection;
                        }
                        else
                        {
                            // Neither pair is flagged, so the order repeats the first branch: Id
                            // then Order, reading Current when present, else Baseline, each scaled
                            // by SortDirection.
                            if(cp1.Current==null)
                            {
                                if(cp2.Current==null)
                                {
                                    if(cp1.Baseline.Id<
                                        cp2.Baseline.Id)
                                    {
                                        return -1*SortDirection;
                                    }
                                    else if(cp1.Baseline.Id==
                                        cp2.Baseline.Id)
                                    {
                                        if(cp1.Baseline.Timing.Order<
                                            cp2.Baseline.Timing.Order)
                                        {
                                            return -1*SortDirection;
                                        }
                                        else if(cp1.Baseline.Timing.Order==
                                            cp2.Baseline.Timing.Order)
                                        {
                                            return 0;
                                        }
                                        else
                                        {
                                            return SortDirection;
                                        }
                                    }
                                    else
                                    {
                                        return SortDirection;
                                    }
                                }
                                else
                                {
                                    // cp1's Baseline stands in for its missing Current and is
                                    // compared with cp2's Current record.
                                    if(cp1.Baseline.Id<
                                        cp2.Current.Id)
                                    {
                                        return -1*SortDirection;
                                    }
                                    else if(cp1.Baseline.Id==
                                        cp2.Current.Id)
                                    {
                                        if(cp1.Baseline.Timing.Order<
                                            cp2.Current.Timing.Order)
                                        {
                                            return -1*SortDirection;
                                        }
                                        else if(cp1.Baseline.Timing.Order==
                                            cp2.Current.Timing.Order)
                                        {
                                            return 0;
                                        }
                                        else
                                        {
                                            return SortDirection;
                                        }
                                    }
                                    else
                                    {
                                        return SortDirection;
                                    }
                                }
                            }
                            else
                            {
                                // cp1 has a Current; cp2 falls back to its Baseline if its Current
                                // is missing.
                                if(cp2.Current==null)
                                {
                                    if(cp1.Current.Id<
                                        cp2.Baseline.Id)
                                    {
                                        return -1*SortDirection;
                                    }
                                    else if(cp1.Current.Id==
                                        cp2.Baseline.Id)
                                    {
                                        if(cp1.Current.Timing.Order<
                                            cp2.Baseline.Timing.Order)
                                        {
                                            return -1*SortDirection;
                                        }
                                        else if(cp1.Current.Timing.Order==
                                            cp2.Baseline.Timing.Order)
                                        {
                                            return 0;
                                        }
                                        else
                                        {
                                            return SortDirection;
                                        }
                                    }
                                    else
                                    {
                                        return SortDirection;
                                    }
                                }
                                else
                                {
                                    // Both Current records are present, so they are compared by Id
                                    // and then Order.
                                    if(cp1.Current.Id<
                                        cp2.Current.Id)
                                    {
                                        return -1*SortDirection;
                                    }
                                    else if(cp1.Current.Id==
                                        cp2.Current.Id)
                                    {
                                        if(cp1.Current.Timing.Order<
                                            cp2.Current.Timing.Order)
                                        {
                                            return -1*SortDirection;
                                        }
                                        else if(cp1.Current.Timing.Order==
                                            cp2.Current.Timing.Order)
                                        {
                                            return 0;
                                        }
                                        else
                                        {
                                            return SortDirection;
                                        }
                                    }
                                    else
                                    {
                                        return SortDirection;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when SortField matches none of the codes above; every pair then
            // compares equal and the sort applies no particular order.
            return 0;
        }
    }
}
