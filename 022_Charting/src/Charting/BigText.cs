/*
 * Provides small mutable 3D math types: a 3×3 double matrix, a 3-component vector and an edge that
 * joins two vectors and records up to two faces. Matrix and vector operations change the instance
 * they are called on and return it, so calls can be chained, such as new
 * Matrix3().RotateX(a).Scale(s, s, s). Matrix3.Transform rewrites the vector it is given rather
 * than making a new one. Any caller that needs to keep an earlier value must copy it first with
 * Clone or the Matrix3 copy constructor.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace Charting
{
    /// <summary>
    /// Stores its elements row by row, so mRC is the value in row R, column C. A new instance
    /// starts as the identity.
    /// </summary>
    internal class Matrix3
	{
		private double m11, m12, m13;
		private double m21, m22, m23;
		private double m31, m32, m33;
		
		#region Public functionality

		internal Matrix3(double m11, double m12, double m13,
									double m21, double m22, double m23,
									double m31, double m32, double m33)
		{
			Set(m11, m12, m13, m21, m22, m23, m31, m32, m33);
		}

		internal Matrix3(Matrix3 m)
		{
			Set(m.m11, m.m12, m.m13, m.m21, m.m22, m.m23, m.m31, m.m32, m.m33);
		}

		internal Matrix3()
		{
			Set(1, 0, 0, 0, 1, 0, 0, 0, 1);
		}

		#endregion
		#region Low-level setup

		private void Set(double m11, double m12, double m13,
							  double m21, double m22, double m23,
							  double m31, double m32, double m33)
		{
			this.m11 = m11;
			this.m12 = m12;
			this.m13 = m13;
			this.m21 = m21;
			this.m22 = m22;
			this.m23 = m23;
			this.m31 = m31;
			this.m32 = m32;
			this.m33 = m33;
		}

		#endregion
		#region Multiplication

		/// <summary>
		/// Replaces this matrix with this × argument, so each later transform is applied on the
		/// right of the ones before it. All nine products are computed before any field is written,
		/// because each new element reads the old values of a whole row.
		/// </summary>
		internal Matrix3 MultiplyElements(double m11, double m12, double m13,
							 double m21, double m22, double m23,
							 double m31, double m32, double m33)
		{
			double new_m11 = this.m11 * m11 + this.m12 * m21 + this.m13 * m31;
			double new_m12 = this.m11 * m12 + this.m12 * m22 + this.m13 * m32;
			double new_m13 = this.m11 * m13 + this.m12 * m23 + this.m13 * m33;
			double new_m21 = this.m21 * m11 + this.m22 * m21 + this.m23 * m31;
			double new_m22 = this.m21 * m12 + this.m22 * m22 + this.m23 * m32;
			double new_m23 = this.m21 * m13 + this.m22 * m23 + this.m23 * m33;
			double new_m31 = this.m31 * m11 + this.m32 * m21 + this.m33 * m31;
			double new_m32 = this.m31 * m12 + this.m32 * m22 + this.m33 * m32;
			double new_m33 = this.m31 * m13 + this.m32 * m23 + this.m33 * m33;
			this.m11 = new_m11;
			this.m12 = new_m12;
			this.m13 = new_m13;
			this.m21 = new_m21;
			this.m22 = new_m22;
			this.m23 = new_m23;
			this.m31 = new_m31;
			this.m32 = new_m32;
			this.m33 = new_m33;
			return this;
		}

		internal Matrix3 Multiply(Matrix3 m)
		{
			return MultiplyElements(m.m11, m.m12, m.m13, m.m21, m.m22, m.m23, m.m31, m.m32, m.m33);
		}

		#endregion
		#region Transformations

		/// <summary>
		/// Post-multiplies by a rotation about X. Angles are in radians, as Math.Cos and Math.Sin
		/// expect.
		/// </summary>
		internal Matrix3 RotateX(double angle)
		{
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			return MultiplyElements(1, 0, 0, 0, cos, sin, 0, -sin, cos);
		}

		internal Matrix3 RotateY(double angle)
		{
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			return MultiplyElements(cos, 0, -sin, 0, 1, 0, sin, 0, cos);
		}
	
		internal Matrix3 RotateZ(double angle)
		{
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			// For example, identity.RotateZ(π/2) gives m12 = 1 and m21 = -1, so Transform maps
			// (1,0,0) to (0,-1,0), up to rounding in the cosine.
			return MultiplyElements(cos, sin, 0, -sin, cos, 0, 0, 0, 1);
		}

		internal Matrix3 Scale(double sx, double sy, double sz)
		{
			return MultiplyElements(sx, 0, 0, 0, sy, 0, 0, 0, sz);
		}

		#endregion
		#region Properties

		/// <summary>
		/// Divides the adjugate (the transposed cofactors) by the determinant. For example, after
		/// Scale(2,2,2) the determinant is 8 and new_m11 = 2·2 = 4, so m11 becomes 0.5. Every
		/// cofactor is computed before any field is overwritten.
		/// </summary>
		internal Matrix3 Invert() // Inverse
		{
			double new_m11 = m22 * m33 - m23 * m32;
			double new_m12 = m13 * m32 - m12 * m33;
			double new_m13 = m12 * m23 - m13 * m22;
			double new_m21 = m23 * m31 - m21 * m33;
			double new_m22 = m11 * m33 - m13 * m31;
			double new_m23 = m13 * m21 - m11 * m23;
			double new_m31 = m21 * m32 - m22 * m31;
			double new_m32 = m12 * m31 - m11 * m32;
			double new_m33 = m11 * m22 - m12 * m21;
			double den = Determinant();
			// When the matrix is singular (determinant exactly 0), it is left unchanged and this
			// is still returned, so callers cannot tell from the result that no inverse was taken.
			// Near-zero determinants are still divided by.
			if (0 != den)
			{
				m11 = new_m11 / den;
				m12 = new_m12 / den;
				m13 = new_m13 / den;
				m21 = new_m21 / den;
				m22 = new_m22 / den;
				m23 = new_m23 / den;
				m31 = new_m31 / den;
				m32 = new_m32 / den;
				m33 = new_m33 / den;
			}
			return this;
		}

		/// <summary>
		/// Swaps the three pairs of off-diagonal elements. The diagonal stays in place.
		/// </summary>
		internal Matrix3 Transpose() // Transpose
		{
			double tmp;
			tmp = m21;
			m21 = m12;
			m12 = tmp;
			tmp = m31;
			m31 = m13;
			m13 = tmp;
			tmp = m23;
			m23 = m32;
			m32 = tmp;
			return this;
		}

		internal double Determinant() // Determinant
		{
			// Expands the determinant by the rule of Sarrus: three products are added and three
			// are subtracted.
			return
				m11 * m22 * m33 + m12 * m23 * m31 +
				m13 * m21 * m32 - m11 * m23 * m32 -
				m12 * m21 * m33 - m13 * m22 * m31;
		}

		#endregion
		#region Mapping functionality

		/// <summary>
		/// Computes M·v and writes the result into v itself. x1 and y1 are held back until Z is
		/// computed, because Z needs the original X and Y.
		/// </summary>
		internal Vector3 Transform(Vector3 v)
		{
			double x1 = m11 * v.X + m12 * v.Y + m13 * v.Z;
			double y1 = m21 * v.X + m22 * v.Y + m23 * v.Z;
			v.Z = m31 * v.X + m32 * v.Y + m33 * v.Z;
			v.X = x1;
			v.Y = y1;
			return v;
		}

		#endregion
	}

	/// <summary>
	/// A mutable vector. Add, Scale, Normalize, Cross and the other arithmetic methods change the
	/// fields and return this.
	/// </summary>
	internal class Vector3
	{
		internal double X;
		internal double Y;
		internal double Z;

		#region Public functionality

		internal Vector3(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		#endregion
		#region Arithmetic

		internal Vector3 Add(double x, double y, double z)
		{
			X += x;
			Y += y;
			Z += z;
			return this;
		}

		internal double Length()
		{
			return Math.Sqrt(Dot(this));
		}

		/// <summary>
		/// A zero-length vector is returned unchanged rather than being divided by zero.
		/// </summary>
		internal Vector3 Normalize()
		{
			double den = Length();
			
			if (den == 0)
				return this;

			return Scale(1 / den);
		}

		internal Vector3 Scale(double v)
		{
			X *= v;
			Y *= v;
			Z *= v;
			return this;
		}

		internal Vector3 AddScaled(Vector3 v, double k)
		{
			return AddScaled(v.X, v.Y, v.Z, k);
		}

		internal Vector3 Add(Vector3 v)
		{
			return AddScaled(v, 1);
		}

		internal Vector3 AddScaled(double x, double y, double z, double k)
		{
			X += x * k;
			Y += y * k;
			Z += z * k;
			return this;
		}

		internal Vector3 AddComponents(double x, double y, double z)
		{
			return AddScaled(x, y, z, 1);
		}

		internal double Dot(Vector3 v)
		{
			return Dot(v.X, v.Y, v.Z);
		}

		internal double Dot(double x, double y, double z)
		{
			return X * x + Y * y + Z * z;
		}

		internal Vector3 Cross(Vector3 v)
		{
			return Cross(v.X, v.Y, v.Z);
		}

		/// <summary>
		/// Replaces this vector with this × (x,y,z). For example, (1,0,0) crossed with (0,1,0)
		/// gives new_X = 0, new_Y = 0 and Z = 1, which is (0,0,1). X and Y are saved in temporaries
		/// because Z still reads their old values.
		/// </summary>
		internal Vector3 Cross(double x, double y, double z)
		{
			double new_X = Y * z - Z * y;
			double new_Y = Z * x - X * z;
			Z = X * y - Y * x;
			X = new_X;
			Y = new_Y;
			return this;
		}

		/// <summary>
		/// Needed wherever the original must survive, since every other operation here changes the
		/// vector in place.
		/// </summary>
		internal Vector3 Clone() // Copy
		{
			return new Vector3(X, Y, Z);
		}

		public override string ToString()
		{
			// Joins message-table strings with X, Y and Z, each formatted with the same
			// message-table format string.
			return StringTable.GetMessage(34330) + X.ToString(StringTable.GetMessage(34333)) +
				StringTable.GetMessage(20015) + Y.ToString(StringTable.GetMessage(34333)) +
				StringTable.GetMessage(20015) + Z.ToString(StringTable.GetMessage(34333)) +
				StringTable.GetMessage(20370);
		}
		#endregion
	}
	
	/// <summary>
	/// Links two vertex instances and can record one face on each side. Index holds the rank passed
	/// to the constructor.
	/// </summary>
	internal class Edge
	{
		internal Vector3 Start;
		internal Vector3 End;
		internal Facet LeftFace;
		internal Facet RightFace;
		internal int Index;
		internal bool IsBoundary;
		internal int UseCount;

		internal Edge(Vector3 v1, Vector3 v2, int workRank)
		{
			Start = v1;
			End = v2;
			LeftFace = null;
			RightFace = null;
			Index = workRank;
			UseCount = 0;
		}

		/// <summary>
		/// The first call fills LeftFace. Every later call overwrites RightFace, so a third face
		/// replaces the second.
		/// </summary>
		internal void AddFace(Facet v)
		{
			if (LeftFace == null)
				LeftFace = v;
			else
				RightFace = v;
		}

		/// <summary>
		/// Vector3 does not overload ==, so this compares references: only an endpoint that is the
		/// same instance as one of other's counts as shared. Start is checked first, and null means
		/// the edges share no vertex.
		/// </summary>
		internal Vector3 SharedVertex(Edge other)
		{
			if (Start == other.Start || Start == other.End)
				return Start;
				
			if (End == other.Start || End == other.End)
				return End;
			
			return null;
		}
	}
}
