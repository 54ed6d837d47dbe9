/*
 * Typed operands for behaviour-tree nodes that resolve a value from one of four sources chosen by
 * Type: a stored constant, a blackboard key, a random draw or a named timer. GetValue and SetValue
 * dispatch on Type to virtual hooks; the base hooks return default values, and the sealed
 * subclasses override them. The int and bool variants keep their values in the blackboard's float
 * store, so they share one key space with FloatVar.
 */
using UnityEngine;

namespace BT
{
	[System.Serializable, EB.Serializable]
	public abstract class Variable<T>
	{
		[EB.Serializable("t")]
		public VariableType Type;
		
		[EB.Serializable("k")]
		public string Key;
		
		[EB.Serializable("v")]
		public T Value;

		public Variable()
		{
			
		}

		public Variable(T defaultValue)
		{
			Type = VariableType.Constant;
			Value = defaultValue;
		}

		/// <summary>
		/// An unlisted Type, or Random or Timer on a subclass that does not override those hooks,
		/// yields default(T), for example 0 for an IntVar with Type Random.
		/// </summary>
		public T GetValue(Blackboard blackboard)
		{
			switch(Type)
			{
			case VariableType.Blackboard:
				return GetBlackboardValue(blackboard);
			case VariableType.Constant:
				return Value;
			case VariableType.Random:
				return GetRandomValue();
			case VariableType.Timer:
				return GetTimerValue(blackboard);
			}
			return default(T);
		}

		/// <summary>
		/// Only Blackboard and Constant are writable, and writes for Random or Timer are ignored; a
		/// Constant write changes this instance's Value, not the blackboard.
		/// </summary>
		public void SetValue(Blackboard blackboard, T value)
		{
			switch(Type)
			{
			case VariableType.Blackboard:
				SetBlackboardValue(blackboard, value);
				break;

			case VariableType.Constant:
				Value = value;
				break;
			}
		}

		public override string ToString()
		{
			switch(Type)
			{
			case VariableType.Blackboard:
				return Key;
			case VariableType.Constant:
				return Value.ToString();
			case VariableType.Random:
				return "[random]";
			case VariableType.Timer:
				return "t:" + Key;
			}
			return string.Empty;
		}

		public virtual T GetBlackboardValue(Blackboard blackboard)
		{
			return blackboard.Get<T>(Key, default(T));
		}

		public virtual void SetBlackboardValue(Blackboard blackboard, T value)
		{
			blackboard.Set<T>(Key, value);
		}

		public virtual T GetRandomValue()
		{
			return default(T);
		}

		public virtual T GetTimerValue(Blackboard blackboard)
		{
			return default(T);
		}
	}

	public sealed class FloatVar : Variable<float> 
	{
		public FloatVar()
		{
			
		}
		
		public FloatVar(float defaultValue) : base (defaultValue)
		{
			
		}
		
		public override float GetBlackboardValue(Blackboard blackboard)
		{
			return blackboard.GetFloat(Key, 0f);
		}
		
		public override void SetBlackboardValue(Blackboard blackboard, float value)
		{
			blackboard.SetFloat(Key, value);
		}

		public override float GetRandomValue()
		{
			return UnityEngine.Random.value;
		}

		public override float GetTimerValue(Blackboard blackboard)
		{
			return blackboard.GetTimerValue(Key);
		}
		
	}

	public sealed class IntVar : Variable<int>
	{
		public IntVar()
		{
			
		}
		
		public IntVar(int defaultValue) : base (defaultValue)
		{
			
		}
		
		public override int GetBlackboardValue(Blackboard blackboard)
		{
			// The value is stored as a float and truncated toward zero on read, so 2.7 reads back
			// as 2.
			return (int)blackboard.GetFloat(Key, 0f);
		}
		
		public override void SetBlackboardValue(Blackboard blackboard, int val)
		{
			blackboard.SetFloat(Key, val);
		}
	}

	public sealed class BoolVar : Variable<bool>
	{
		public BoolVar ()
		{
		
		}
		
		public BoolVar (bool defaultValue) : base (defaultValue)
		{
			
		}

		public override bool GetBlackboardValue (Blackboard blackboard)
		{
			// Any nonzero float counts as true, while writes store exactly 1 or 0.
			return blackboard.GetFloat (Key, 0f) != 0;
		}
		
		public override void SetBlackboardValue (Blackboard blackboard, bool val)
		{
			blackboard.SetFloat (Key, val ? 1 : 0);
		}
	}
	
	public sealed class StringVar : Variable<string>
	{
		public StringVar()
		{
			
		}
	}
}
