// Stand-in for Google2u, the editor tool that imports Google sheets into components: when a sheet
// component wakes, its table is filled from the sheet's csv beside the build (Google2u/NAME.csv,
// one row per line, cells split at commas), with Clear and then AddRowGeneric for each row, as the
// import leaves it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Google2u
{
	public interface IGoogle2uRow { }

	public interface IGoogle2uDB { }

	public abstract class Google2uComponentBase : MonoBehaviour
	{
		public abstract void AddRowGeneric(List<string> input);

		public abstract void Clear();

		void Awake()
		{
			Clear();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Google2u", GetType().Name + ".csv")))
				if (line.Trim().Length > 0) AddRowGeneric(new List<string>(line.Split(',')));
		}
	}
}
