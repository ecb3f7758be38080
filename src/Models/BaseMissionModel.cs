/*
 * Base for mission objects that are stored as JSON lists and written out as SQM text. Objects are
 * loaded from a file, tagged as bundled or user-created, and only the user-created ones are saved
 * back. JSON errors are shown in a message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace AnvilMG.Models
{
	/// <summary>
	/// The type parameter is the derived class itself, so the static load and save methods work on
	/// lists of that concrete type.
	/// </summary>
	class BaseMissionModel<T> where T : BaseMissionModel<T>
	{
		[Category("General"), DisplayName("Custom"), Description("Indicates if the object is bundled by AnvilMG or user created."), JsonIgnore]
		public bool CustomObject { get; set; }

		virtual internal string ToSQM()
		{
			throw new NotSupportedException("Attempted to call BaseMissionModel.ToSQM() instead of overriden method");
		}

		/// <summary>
		/// Reads the whole file, then deserializes it as a list; an empty file gives an empty list.
		/// </summary>
		internal static List<T> LoadFromJson(string filePath, bool customObj = false)
		{
			List<T> objs = new List<T>();

			StreamReader sr = new StreamReader(filePath); 
			string sJson = sr.ReadToEnd();
			sr.Close();
			if (sJson.Length == 0)
				return objs;

			try
			{
				// If this throws, objs keeps the empty list made above, so the caller gets no
				// objects rather than an exception.
				objs = JsonConvert.DeserializeObject<List<T>>(sJson);
			}
			catch (JsonException e)
			{
				MessageBox.Show("There was an error reading from JSON:\n\t" + e.Message);
			}

			// Every loaded object gets the same flag, so one file holds either all bundled or all
			// custom objects.
			foreach (T t in objs)
				t.CustomObject = customObj;

			return objs;
		}

		internal static void WriteToJson(string filePath, List<T> objs)
		{
			// Bundled objects are filtered out here, so saving a mixed list keeps only the
			// user-created entries in the file.
			IEnumerable<T> customObjs = objs.Where(o => o.CustomObject);

			string sJson = null;
			try
			{
				sJson = JsonConvert.SerializeObject(customObjs, Formatting.Indented);
			}
			catch (JsonSerializationException e)
			{
				MessageBox.Show("There was an error writing to JSON:\n\t" + e.Message);
			}

			// When serializing failed, the file is left as it was instead of being emptied; with
			// nothing custom it is written as an empty list.
			if (sJson == null)
				return;

			using (StreamWriter sw = new StreamWriter(filePath, false))
			{
				sw.Write(sJson);
				sw.Close();
			}
		}
	}
}
