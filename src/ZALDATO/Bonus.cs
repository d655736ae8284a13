/*
 * A serializable pair of key and value strings, reachable through the public fields or the get and
 * set methods; DemoEx logs both fields from remote config events.
 */
using System;

namespace ZALDATO{
	[Serializable]
	public class Bonus{
		public string key;
		public string value;

		public Bonus(){
			
		}

		public void SetKey(string key_){
			key = key_;
		}

		public string GetKey(){
			return key; 
		}

		public void SetValue(string value_){
			value = value_;
		}

		public string GetValue(){
			return value; 
		}
	}
}
