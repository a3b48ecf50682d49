// Stand-in for Boo.Lang.Runtime.RuntimeServices, the Boo runtime that code compiled from
// UnityScript calls for dynamic equality, truth, coercion and string concatenation.
// Written from the game's calls; only the members the game calls.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Dynamic == as the game uses it (types with types, a value with a string): null equals
		// only null, anything else by the operands' Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null || rhs == null) return false;
			return lhs.Equals(rhs);
		}

		// Truth as UnityScript defines it: null, false, zero and the empty string are false; an
		// object with its own implicit conversion to bool (engine objects) answers through it;
		// any other object is true.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length != 0;
			if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			MethodInfo op = FindConversion(value.GetType(), typeof(bool));
			if (op != null) return (bool)op.Invoke(null, new object[] { value });
			return true;
		}

		// Converts value to toType (the game coerces to string and to its own component types):
		// kept when already of that type; anything becomes its text (numbers in the invariant
		// culture). A value that cannot be converted is an invalid cast.
		public static object Coerce(object value, Type toType)
		{
			if (value == null) return null;
			if (toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string))
			{
				if (value is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
				return value.ToString();
			}
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType + ".");
		}

		// string + string as UnityScript compiles it: concatenation, a null side counting as empty.
		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		// string + anything: concatenation with the other side's text (numbers written in the
		// invariant culture), a null side counting as empty.
		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, (string)Coerce(rhs, typeof(string)));
		}

		// anything + string: the same concatenation with the text on the right.
		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat((string)Coerce(lhs, typeof(string)), rhs);
		}

		static bool IsNumberType(Type t)
		{
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return !t.IsEnum;
				default:
					return false;
			}
		}

		static bool IsNumber(object o)
		{
			return o != null && IsNumberType(o.GetType());
		}

		// A conversion operator from the type (or a base of it) to the type to.
		static MethodInfo FindConversion(Type from, Type to)
		{
			for (Type t = from; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					if ((m.Name != "op_Implicit" && m.Name != "op_Explicit") || m.ReturnType != to) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(from)) return m;
				}
			}
			return null;
		}
	}
}
