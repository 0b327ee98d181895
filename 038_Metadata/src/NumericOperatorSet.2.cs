/*
 * Builds per-TypeCode lookup tables and lazily assembled, cached groups of typed unary operations.
 * InitializeCodecs fills two arrays from ValueReader.ForTypeCode. GetPrimaryCodec reads the
 * primary array by type code. FindSecondaryCodec maps a primary entry to its wrapped counterpart
 * by object identity. Each Values property builds its operation array once, passes it through
 * CollectChildren and Atomic.Publish, and later returns whatever Atomic.Read yields from its
 * field.
 */
using System;

namespace Metadata {
  internal sealed partial class NumericOperatorSet
  {
	/// <summary>
	/// Must run before GetPrimaryCodec or FindSecondaryCodec, which read the arrays it fills.
	/// </summary>
	private void InitializeCodecs ()
	{
		// Walks every integer from 1 to 18, so primaryCodecs needs 18 slots; for example, String
		// (18) lands in slot 17.
		for ( TypeCode typeCode = TypeCode.Object; typeCode <= TypeCode.String; typeCode++ ) {
			NamedValue codec = new NamedValue ( ValueReader.ForTypeCode ( instance, typeCode ), string.Empty );
			primaryCodecs [ ( int ) typeCode - 1 ] = codec;
		}
		// Boolean (3) through Decimal (15) fill binaryBindings slots 0 to 12; for example, Int32
		// (9) goes to slot 6.
		for ( TypeCode typeCode = TypeCode.Boolean; typeCode <= TypeCode.Decimal; typeCode++ ) {
			Context2 context = ValueFactory.Wrap ( instance, ValueReader.ForTypeCode ( instance, typeCode ) );
			binaryBindings [ ( int ) typeCode - 3 ] = new NamedValue ( context, string.Empty );
		}
	}
	
	/// <summary>
	/// The index is the type code minus one with no range check, so TypeCode.Empty (0) would index
	/// -1 and throw.
	/// </summary>
	private Codec GetPrimaryCodec ( TypeCode typeCode )
	{
		Codec codec = primaryCodecs [ ( int ) typeCode - 1 ];
		return codec;
	}
	
	/// <summary>
	/// Compares by reference, so only the exact object stored in a Boolean-to-Decimal slot of
	/// primaryCodecs matches. For example, the Int32 entry in slot 8 yields binaryBindings slot 6.
	/// </summary>
	private Codec FindSecondaryCodec ( Codec codec )
	{
		for ( TypeCode typeCode = TypeCode.Boolean; typeCode <= TypeCode.Decimal; typeCode++ ) {
			if ( ReferenceEquals ( codec, primaryCodecs [ ( int ) typeCode - 1 ] ) ) {
				return binaryBindings [ ( int ) typeCode - 3 ];
			}
		}
		// Reached for null, for codecs not taken from the table, and for the Object, DBNull,
		// DateTime and String entries.
		throw new ArgumentException ();
	}
	
	public Operation[] PrimaryValues
	{
		get
		{
			// Returns the cached array once a non-null value has been stored.
			Operation[] values = Atomic.Read < Operation[] > ( ref ruleGroup01 );
			if ( values != null ) {
				return values;
			}
			// Each delegate is created from its method group on first use and kept in its field.
			// The array returned is the one Atomic.Publish gives back, not necessarily the one
			// just built here.
			return Atomic.Publish < Operation[] > ( ref ruleGroup01, CollectChildren ( new Operation[] {
				new UnaryOperation < int > ( this, intUnary1 ?? ( intUnary1 = PrimaryInt ) ), 
				new UnaryOperation < uint > ( this, primaryUIntReader ?? ( primaryUIntReader = PrimaryUInt ) ), 
				new UnaryOperation < long > ( this, longUnary1 ?? ( longUnary1 = PrimaryLong ) ), 
				new UnaryOperation < ulong > ( this, primaryULongReader ?? ( primaryULongReader = PrimaryULong ) ), 
				new UnaryOperation < float > ( this, floatUnary1 ?? ( floatUnary1 = PrimaryFloat ) ), 
				new UnaryOperation < double > ( this, doubleUnary1 ?? ( doubleUnary1 = PrimaryDouble ) ), 
				new UnaryOperation < decimal > ( this, decimalUnary1 ?? ( decimalUnary1 = PrimaryDecimal ) )
			} ) );
		}
	}
	
	public Operation[] SecondaryValues
	{
		get
		{
			Operation[] values = Atomic.Read < Operation[] > ( ref ruleGroup02 );
			if ( values != null ) {
				return values;
			}
			// Same pattern as PrimaryValues, with only the signed integer and floating-point
			// types.
			return Atomic.Publish < Operation[] > ( ref ruleGroup02, CollectChildren ( new Operation[] {
				new UnaryOperation < int > ( this, intUnary2 ?? ( intUnary2 = SecondaryInt ) ), 
				new UnaryOperation < long > ( this, longUnary2 ?? ( longUnary2 = SecondaryLong ) ), 
				new UnaryOperation < float > ( this, floatUnary2 ?? ( floatUnary2 = SecondaryFloat ) ), 
				new UnaryOperation < double > ( this, doubleUnary2 ?? ( doubleUnary2 = SecondaryDouble ) ), 
				new UnaryOperation < decimal > ( this, decimalUnary2 ?? ( decimalUnary2 = SecondaryDecimal ) )
			} ) );
		}
	}
	
	public Operation[] TertiaryValues
	{
		get
		{
			Operation[] values = Atomic.Read < Operation[] > ( ref ruleGroup03 );
			if ( values != null ) {
				return values;
			}
			return Atomic.Publish < Operation[] > ( ref ruleGroup03, CollectChildren ( new Operation[] {
				new UnaryOperation < int > ( this, intUnary3 ?? ( intUnary3 = TertiaryInt ) ), 
				new UnaryOperation < long > ( this, longUnary3 ?? ( longUnary3 = TertiaryLong ) ), 
				new UnaryOperation < float > ( this, floatUnary3 ?? ( floatUnary3 = TertiaryFloat ) ), 
				new UnaryOperation < double > ( this, doubleUnary3 ?? ( doubleUnary3 = TertiaryDouble ) ), 
				new UnaryOperation < decimal > ( this, decimalUnary3 ?? ( decimalUnary3 = TertiaryDecimal ) )
			} ) );
		}
	}
	
	public Operation[] FlagValues
	{
		get
		{
			Operation[] values = Atomic.Read < Operation[] > ( ref ruleGroup04 );
			if ( values != null ) {
				return values;
			}
			// Holds a single bool operation.
			return Atomic.Publish < Operation[] > ( ref ruleGroup04, CollectChildren ( new Operation[] {
				new UnaryOperation < bool > ( this, boolUnary1 ?? ( boolUnary1 = FlagBool ) )
			} ) );
		}
	}
	
	public Operation[] UnsignedValues
	{
		get
		{
			Operation[] values = Atomic.Read < Operation[] > ( ref ruleGroup05 );
			if ( values != null ) {
				return values;
			}
			// Covers only integer types, both signed and unsigned.
			return Atomic.Publish < Operation[] > ( ref ruleGroup05, CollectChildren ( new Operation[] {
				new UnaryOperation < int > ( this, intUnary4 ?? ( intUnary4 = UnsignedInt ) ), 
				new UnaryOperation < uint > ( this, uintUnary2 ?? ( uintUnary2 = UnsignedUInt ) ), 
				new UnaryOperation < long > ( this, longUnary4 ?? ( longUnary4 = UnsignedLong ) ), 
				new UnaryOperation < ulong > ( this, ulongUnary2 ?? ( ulongUnary2 = UnsignedULong ) )
			} ) );
		}
	}
  }
}
