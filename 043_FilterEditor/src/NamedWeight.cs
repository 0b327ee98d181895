/*
 * A label paired with a weight; two instances are equal only when both label and weight match
 * exactly.
 */
namespace FilterEditor
{
  public class NamedWeight {
    public string Label;
    public double Weight;

    public override bool Equals(object obj) {
      if (obj == null)
        return false;

      NamedWeight value = obj as NamedWeight;
      if (value == null)
        return false;
      return Label == value.Label && Weight == value.Weight;
    }

  }
}
