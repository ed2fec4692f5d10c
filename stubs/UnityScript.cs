// Stand-in for UnityScript's runtime library (UnityScript.Lang): the dynamic Array and the late-bound
// calls that UnityScript code compiled to C# makes. Written with reflection from what the callers need.
using System.Collections.Generic;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public class Array
	{
		private readonly List<object> items = new List<object>();

		public Array(params object[] items) { this.items.AddRange(items); }

		/// <summary>Assigning past the end grows the array, filling the gap with nulls.</summary>
		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public int length { get { return items.Count; } }

		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public void RemoveAt(int index) { items.RemoveAt(index); }
	}

	public static class UnityRuntimeServices
	{
		public static object GetProperty(object target, string name) { return RuntimeServices.GetMember(target, name); }

		public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType) { return RuntimeServices.Invoke(target, name, args); }

		/// <summary>
		/// Writes changed value types back to the members they were read from; a reference type needs
		/// no writing back, and ends the chain.
		/// </summary>
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange change in changes)
			{
				if (!(change.value is System.ValueType)) break;
				change.Propagate();
			}
		}

		public abstract class ValueTypeChange
		{
			public readonly object target;
			public readonly object value;

			protected ValueTypeChange(object target, object value)
			{
				this.target = target;
				this.value = value;
			}

			public abstract void Propagate();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			public readonly string member;

			public MemberValueTypeChange(object target, string member, object value) : base(target, value) { this.member = member; }

			public override void Propagate() { RuntimeServices.SetProperty(target, member, value); }
		}
	}
}
