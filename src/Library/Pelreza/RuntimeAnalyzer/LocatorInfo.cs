/*
 * Identifies a code location by function ID and an IL offset parsed from hex text, and carries the
 * function, source and line resolved for it. Equality and hashing use only the ID and offset, so
 * locators differing only in resolved data match as the same key.
 */
using System;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;

namespace Pelreza.RuntimeAnalyzer
{
  public class LocatorInfo
  {
    public readonly long FunctionID;
    public readonly long IlOffset;
    private readonly bool _isNativeCode;


    public LocatorInfo(long funcID, string ilOff)
    {
      FunctionID = funcID;
      // The offset arrives as hex text, so "1A" gives 26; text that is not valid hex makes Convert
      // throw.
      IlOffset = Convert.ToInt64(ilOff, 16);
      _isNativeCode = FunctionID == 0 && IlOffset == 0;
    }

    /// <summary>
    /// Shared instance for native frames, which Clone returns as is rather than copying.
    /// </summary>
    internal static readonly LocatorInfo NativeCode = new LocatorInfo(0, "0") { FunctionInfo = new FunctionInfo("<native code>//0/") };

    public long ILOffset
    {
      get { return IlOffset; }
    }

    /// <summary>
    /// Offsets from Int32.MaxValue up count as invalid, so "7FFFFFFF" already fails.
    /// </summary>
    public bool IsValid => IlOffset < Int32.MaxValue;
   
    public FunctionInfo FunctionInfo { get; set; }

    public MethodSource MethodSource { get; set; }

    public long LineNumber { get; set; }

    public bool IsPseudo { get; set; }

    public bool IsNativeCode
    {
      get { return _isNativeCode; }
    }

    public override string ToString()
    {
      return this.FunctionInfo?.FullQualifiedMethodName ?? base.ToString();
    }

    internal LocatorInfo Clone()
    {
      if (this == NativeCode)
      {
        return NativeCode;
      }

      // Formatting with "X" yields hex that the constructor parses back to the same offset.
      return new LocatorInfo(FunctionID, IlOffset.ToString("X")) { FunctionInfo = this.FunctionInfo, IsPseudo = this.IsPseudo, LineNumber = this.LineNumber, MethodSource = this.MethodSource };
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + FunctionID.GetHashCode();
        hash = hash * 23 + IlOffset.GetHashCode();
        return hash;
      }
    }

    public override bool Equals(object obj)
    {
      if (object.ReferenceEquals(this, obj))
      {
        return true;
      }

      // If parameter cannot be cast to LocatorInfo return false.
      if (obj == null || GetType() != obj.GetType())
      {
        return false;
      }

      var p = (LocatorInfo)obj;

      // Return true if the fields match:
      return (FunctionID == p.FunctionID) && (IlOffset == p.IlOffset);
    }

    /// <summary>
    /// Unlike the object overload, no runtime type check is made here.
    /// </summary>
    public bool Equals(LocatorInfo other)
    {
      if (ReferenceEquals(this, other))
      {
        return true;
      }

      if (other == null)
      {
        return false;
      }

      // Return true if the fields match:
      return (FunctionID == other.FunctionID) && (IlOffset == other.IlOffset);
    }
  }
}
