// Stand-in for the Boo runtime (Boo.Lang.Runtime.RuntimeServices) that UnityScript code compiled to C#
// calls for late-bound members, conversions and operators. Written with reflection from what the
// callers need.
using System;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public;

		/// <summary>Calls the method of that name whose parameters take the arguments.</summary>
		public static object Invoke(object target, string name, object[] args)
		{
			// The first public method with this name whose parameter types take the arguments as
			// they are is chosen, with no conversion. The Boo runtime also converts arguments, so
			// an int passed for a float parameter throws here.
			MethodInfo method = target.GetType().GetMethods(Members).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition
				&& m.GetParameters().Length == args.Length
				&& m.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(fits => fits));
			if (method == null) throw new MissingMethodException(target.GetType().Name, name);
			return Call(method, target, args);
		}

		/// <summary>Sets a property or a field.</summary>
		public static object SetProperty(object target, string name, object value)
		{
			PropertyInfo property = target.GetType().GetProperty(name, Members);
			if (property != null && property.CanWrite) property.SetValue(target, value);
			else Field(target, name).SetValue(target, value);
			return value;
		}

		internal static object GetMember(object target, string name)
		{
			PropertyInfo property = target.GetType().GetProperty(name, Members);
			return property != null ? property.GetValue(target) : Field(target, name).GetValue(target);
		}

		public static float UnboxSingle(object value) { return System.Convert.ToSingle(value); }

		public static int UnboxInt32(object value) { return System.Convert.ToInt32(value); }

		/// <summary>null, false and zero are false; anything else is true.</summary>
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			return !IsNumber(value) || System.Convert.ToDouble(value) != 0;
		}

		/// <summary>Numbers compare by value, whatever their types.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return System.Convert.ToDouble(lhs) == System.Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		/// <summary>Numbers are worked as the wider of the two types; other types use their own operator.</summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				double a = System.Convert.ToDouble(lhs), b = System.Convert.ToDouble(rhs);
				// Only addition and the two comparisons are worked out for numbers here. Any other
				// operator falls through to Operator, which throws MissingMethodException for
				// primitive types, unlike the Boo runtime, which also handles them.
				switch (operatorName)
				{
					case "op_Addition": return Widest(a + b, lhs, rhs);
					case "op_GreaterThan": return a > b;
					case "op_LessThan": return a < b;
				}
			}
			return Operator(operatorName, lhs, rhs);
		}

		public static object InvokeUnaryOperator(string operatorName, object operand)
		{
			if (operatorName == "op_UnaryNegation" && IsNumber(operand)) return Widest(-System.Convert.ToDouble(operand), operand, operand);
			return Operator(operatorName, operand);
		}

		private static object Operator(string name, params object[] operands)
		{
			MethodInfo op = operands.Select(o => o.GetType()).Distinct()
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public))
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == operands.Length
					&& m.GetParameters().Select((p, i) => p.ParameterType.IsInstanceOfType(operands[i])).All(fits => fits));
			if (op == null) throw new MissingMethodException(operands[0].GetType().Name, name);
			return Call(op, null, operands);
		}

		private static object Widest(double result, object lhs, object rhs)
		{
			if (lhs is double || rhs is double) return result;
			if (lhs is float || rhs is float) return (float)result;
			return (int)result;
		}

		private static FieldInfo Field(object target, string name)
		{
			FieldInfo field = target.GetType().GetField(name, Members);
			if (field == null) throw new MissingMemberException(target.GetType().Name, name);
			return field;
		}

		private static object Call(MethodInfo method, object target, object[] args)
		{
			try { return method.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		private static bool IsNumber(object value) { return value != null && IsNumber(value.GetType()); }

		private static bool IsNumber(Type type) { return type.IsPrimitive && type != typeof(bool) && type != typeof(char); }
	}
}
