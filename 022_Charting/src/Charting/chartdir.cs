/*
 * Search terms and two text-box variants. SearchTerm keeps a numeric threshold, optional pattern
 * text, a flag bitmask, a sequence number and a target text box. SetPattern turns leading marker
 * characters in the text into flags. AngleTextBox adds its own angle that applies only when the
 * base class reports the sentinel angle. ZOrderTextBox finds its layer index by climbing parent
 * boxes, then falls back to a default.
 */
namespace Charting {
    internal class SearchTerm {
        internal const int NegateFlag = 1;

        internal const int PatternFlag = 2;

        internal const int ExactFlag = 4;

        internal const int CaseFlag = 8;

        internal const int ParsedFlag = 16;

        private double threshold;

        private string pattern;

        private int options;

        private int sequence;

        private ChartDirector.TextBoxImpl2 targetBox;

        internal SearchTerm(double value,
            int flags) {
            // The lowest threshold is stored as the highest, with NegateFlag set, so later checks
            // see only one extreme value.
            if (value == -1.7e+308) {
                value = 1.7e+308;
                flags |= 1;
            }

            threshold = value;
            pattern = null;
            sequence = 0;
            options = flags;
            targetBox = null;
        }

        internal bool HasOption(int option) {
            return (options & option) != 0;
        }

        internal bool IsStrictPattern() {
            // True only when no pattern is set, the threshold is the maximum value and PatternFlag
            // is set.
            return MathUtil.IsEmpty(pattern) && 1.7e+308 == threshold &&
                   HasOption(2);
        }

        internal string GetPattern() {
            return pattern;
        }

        internal void SetPattern(string text) {
            // Empty text still sets PatternFlag and ParsedFlag, and leaves the pattern null.
            if (MathUtil.IsEmpty(text))
                options |= 2;
            else {
                char c = text[0];
                if (c == '-' || c == '~') {
                    // A leading '-' sets NegateFlag and a leading '~' sets PatternFlag. A lone
                    // marker leaves no pattern text.
                    options |= c != '-' ? 2 : 1;
                    if (text.Length <= 1) text = null;
                    else {
                        char c1 = text[1];
                        // "-~abc" gives NegateFlag and ExactFlag with pattern "abc". "-\~x" gives
                        // pattern "~x".
                        if (c1 == '~') {
                            options |= 4;
                            text = text.Substring(2);
                        }
                        else if (c1 == '\\' && text.Length > 2 &&
                                 text[2] == '~')
                            text = text.Substring(2);
                        else text = text.Substring(1);
                    }
                }
                else if (c == '\\' && text.Length > 1) {
                    c = text[1];
                    if (c == '-' || c == '~') text = text.Substring(1);
                }
            }

            // ParsedFlag is set on every call.
            options |= 16;
            pattern = MathUtil.IsEmpty(text)
                ? null
                : text;
        }

        internal double GetThreshold() {
            return threshold;
        }

        internal int GetOptions() {
            return options;
        }

        internal void AddOptions(int flags) {
            options |= flags;
        }

        internal int GetSequence() {
            return sequence;
        }

        internal void SetSequence(int value) {
            sequence = value;
        }

        internal void SetTargetBox(ChartDirector.TextBoxImpl2 box) {
            targetBox = box;
        }

        internal ChartDirector.TextBoxImpl2 GetTargetBox() {
            return targetBox;
        }

        internal SearchTerm Clone() {
            // The clone copies threshold, options, pattern and sequence, but not the target box.
            var clone = new SearchTerm(threshold, options);
            clone.pattern = pattern;
            clone.sequence = sequence;
            return clone;
        }
    }

    internal class AngleTextBox : ChartDirector.TextBoxImpl2 {
        internal const double NoAngleSentinel = 0.000135792468;

        private double angle;

        internal AngleTextBox(ChartDirector.DrawArea drawArea) :
            base(drawArea) { }

        internal void SetAngle(double
            value) {
            var previousAngle = GetAngle();
            // The angle is normalised by MathUtil.Modulo with 360, and the box is invalidated only
            // when the effective angle changes.
            angle = MathUtil.Modulo(
                value, 360d);
            if (previousAngle != GetAngle())
                Invalidate();
        }

        internal override double GetAngle() {
            var baseAngle = base.GetAngle();
            // Any base angle other than the sentinel takes precedence. In that case SetAngle sees
            // no change and never invalidates.
            if (baseAngle != 0.000135792468) return baseAngle;
            return angle;
        }
    }

    internal class ZOrderTextBox : ChartDirector.TextBoxImpl2 {
        internal ZOrderTextBox(ChartDirector.DrawArea drawArea) : base(
            drawArea) { }

        internal override int GetLayerIndex() {
            ChartDirector.TextBoxImpl2 box = this;
            // Climbs while the index is -2147483647, stopping at a box that is its own parent.
            while (box.layerIndex == -2147483647
                   && (object)box != (object)box.GetParent())
                box =
                    box.GetParent();
            // The found index is used only if positive and not on that self-parented box.
            // Otherwise the default index applies, then int.MaxValue.
            if ((object)box != (object)box.GetParent()
                && box.layerIndex > 0)
                return box.layerIndex;
            var defaultIndex = GetDefaultLayerIndex();
            if (defaultIndex > 0) return defaultIndex;
            return int.MaxValue;
        }
    }
}
