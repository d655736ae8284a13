/*
 * Holds a list of integer ad ids and has no behaviour of its own.
 */
using System.Collections.Generic;

namespace ZALDATO{
	public class DataParse{
		public List<int> adIds;
	}  
}
