/*
 * Declares a disposable source of string-array records that foreach can walk, with field headers,
 * a parent AccumulateBase, and prep and cleanup calls.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
	interface IAccumulate : IEnumerable<string[]>, IDisposable
	{
		string AccumulateFeature { get; }
		Classes.AccumulateBase Parent { get; set; }
		[Obsolete("Refactor to use a real progress")]
		int Progress { get; }
		void Open( string strFileName );
		string[] GetFieldHeaders();
		bool PrepAccumulate();
		void CleanUpAccumulate();
	}
}
