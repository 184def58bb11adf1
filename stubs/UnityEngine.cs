// Stand-in for the Unity engine, a host that is not rebuilt here: only the members that src/AndroidCommons.cs
// uses. No Java call is made; each call and field read is kept in AndroidJavaObject.Calls, with its arguments
// in their C# types, for the tests and the example to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AndroidJavaObject {
		///<summary>A call that would have gone to Java: the member's name and its arguments.</summary>
		public class JavaCall {
			public string Method;
			public object[] Args;

			///<summary>For example <c>vibrate(Int64 500)</c>.</summary>
			public override string ToString () {
				return Method + "(" + string.Join (", ", Args.Select (a => a.GetType ().Name + " " + Format (a))) + ")";
			}

			static string Format (object arg) {
				Array array = arg as Array;
				return array == null ? arg.ToString () : "{" + string.Join (", ", array.Cast<object> ()) + "}";
			}
		}

		public static readonly List<JavaCall> Calls = new List<JavaCall> ();

		public void Call (string methodName, params object[] args) {
			Calls.Add (new JavaCall { Method = methodName, Args = args });
		}

		public ReturnType Call<ReturnType> (string methodName, params object[] args) {
			Call (methodName, args);
			return default(ReturnType);
		}

		public FieldType Get<FieldType> (string fieldName) {
			Call (fieldName);
			return default(FieldType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) {
		}

		///<summary>A Java object field (such as the current activity) gives a new stand-in object.</summary>
		public FieldType GetStatic<FieldType> (string fieldName) {
			return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType) (object) new AndroidJavaObject () : default(FieldType);
		}
	}

	public class GameObject {
		public string name;
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform (this);
		}
	}

	public class Transform {
		public Transform parent { get; set; }
		public readonly GameObject gameObject;

		public Transform (GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}

	///<summary>Keeps the bytes that it is given in place of decoding them.</summary>
	public class Texture2D {
		public byte[] data;

		public Texture2D (int width, int height) {
		}

		public bool LoadImage (byte[] data) {
			this.data = data;
			return true;
		}
	}
}
