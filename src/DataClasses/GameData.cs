using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;

using Microsoft.Xna.Framework;

namespace DorsaRio.DataClasses
{
	/// <summary>
	/// This is technically the same concept as OptionsData, but OptionsData is more for options only and this will be game data that isn't options/settings
	/// </summary>
	[Serializable]
	[XmlRootAttribute("GameData")]
	public class GameData
	{
		// member variables
		[XmlIgnore]
		public string fileName = "DorsaRioOptionsData.xml";
		
		//default public vars
		[XmlElement] public Vector2 gridSize { get; set; }
		[XmlElement] public bool soundOn { get; set; }


		/// <summary>
		/// Marked XmlIgnore, so it is never saved. After a load, the state and category keep their
		/// in-memory values.
		/// </summary>
		[XmlIgnore] public gameStates currentState { get; set; }
		public enum gameStates
		{
			// menu screens
			mainMenu,
			highScore,
			options,
			store,
			about,
			selectCategory,
			selectPuzzle,
			dead,
			gamePlay,
			help,
			pause
		}

		[XmlIgnore] public gameCategories currentCategory { get; set; }
		public enum gameCategories
		{
			General,
			Animals,
			Food,
			Nature,
			Seasonal
		}

		// The General category's text puzzles (Numbers, Letters) share its value.
		public enum imageCategory
		{
			Alphanumeric
		}

		//the image path for the currently selected puzzle
		[XmlIgnore] public string currentPuzzleImage { get; set; }
		
		//---------------------------------------------------------------------------------------------
		public void initFrom(object copy)
		{
			// same as the other initFrom, but type safe
			initFrom((GameData)copy);
		}
		//---------------------------------------------------------------------------------------------
		public void initFrom(GameData copy = null)
		{
			//initialize teh default values
			gridSize = new Vector2(5, 5);
			soundOn = true;
			currentState = gameStates.mainMenu;
			currentCategory = gameCategories.General;
			currentPuzzleImage = "";


			//time to load the copy, assuming there was one specified
			if (copy != null)
			{
				gridSize = copy.gridSize;
				soundOn = copy.soundOn;
				currentState = copy.currentState;
				currentCategory = copy.currentCategory;
				currentPuzzleImage = copy.currentPuzzleImage;

			}
		}
		
		//---------------------------------------------------------------------------------------------
		public GameData()
		{
			// default constructor
			initFrom();
		}
		//---------------------------------------------------------------------------------------------
		public GameData(object copy){
			initFrom(copy); // same as above, but type safe
		}
		



		//read from XML
		//---------------------------------------------------------------------------------------------
		public bool initFromXMLFile(string _filename)
		{
			bool hadSuccess = false;

			try{

				XmlSerializer xmlIn;
				FileStream fs;
				object data;

				//file reader
				xmlIn = new XmlSerializer(this.GetType());
				// Deserialization can fail on a missing file or bad XML. That exception is caught
				// and reported as false, with no fields changed, and the using block still closes
				// the file.
				using (fs = new FileStream(_filename, FileMode.Open))
					data = xmlIn.Deserialize(fs);
				hadSuccess = true;

				//call the initilize function to receive the data passed in
				initFrom(data);
			}catch{
				hadSuccess = false;
			}

			return hadSuccess;
		}
		//---------------------------------------------------------------------------------------------
		public void initFromXML(string xmlString)
		{
			XmlSerializer xmlIn = new XmlSerializer(this.GetType());
			StringReader reader = new StringReader(xmlString);
			XmlTextReader xmlReader = new XmlTextReader(reader);
			// DTDs are refused, so entity declarations in the stored XML are rejected rather than
			// expanded.
			xmlReader.DtdProcessing = DtdProcessing.Prohibit;
			object data = xmlIn.Deserialize(xmlReader);
			xmlReader.Close();
			reader.Close();
			initFrom(data);
		}



		//write to XML
		//---------------------------------------------------------------------------------------------
		public void saveToXMLFile(string _filename, bool overwrite)
		{
			// An empty or whitespace-only name throws before any file is touched.
			if (_filename.Trim() == "")
			{
				throw new Exception("No filename was specified! Please provide a valid file name first!");
			}

			if (File.Exists(_filename))
			{
				if (overwrite)
				{
					File.Delete(_filename); //destroy it
				}
				else
				{
					throw new Exception("File already exists! Set the overwrite flag to true to overwrite it!");
				}

			}

			XmlSerializer xmlOut = new XmlSerializer(this.GetType());
			TextWriter writer = new StreamWriter(_filename);
			xmlOut.Serialize(writer, this);
			writer.Close();
		}
		//---------------------------------------------------------------------------------------------
		public string toXML()
		{
			XmlSerializer xmlOut = new XmlSerializer(this.GetType());
			
			StringWriter stringWriter = new StringWriter();

			xmlOut.Serialize(stringWriter, this);

			// StringWriter always declares utf-16. The declaration is rewritten to utf-8 to match
			// the encoding StreamWriter uses when it saves this text.
			return stringWriter.ToString().Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");
		}

		
		// Android specific write & Read functions
		//---------------------------------------------------------------------------------------------
		public bool saveAndroidFile()
		{
			bool hadSuccess = false;

			try
			{
				IsolatedStorageFile filestore = IsolatedStorageFile.GetUserStoreForApplication();

				if (filestore.FileExists(fileName))
				{
					// The old file is deleted before writing, so CreateFile starts from an empty
					// file.
					filestore.DeleteFile(fileName);
				}

				string contents = this.toXML();

				using (StreamWriter isfs = new StreamWriter(filestore.CreateFile(fileName)))
				{
					isfs.Write(contents);
				}

				hadSuccess = true;
			}
			catch (Exception a)
			{
				string error = a.ToString();
				error = "";
			}

			return hadSuccess;
		}
		//---------------------------------------------------------------------------------------------
		public bool loadAndroidFile()
		{
			bool hadSuccess = false;

			try
			{
				IsolatedStorageFile filestore = IsolatedStorageFile.GetUserStoreForApplication();

				// A missing file still returns true and keeps the current values. An empty or
				// unreadable file throws inside initFromXML and returns false.
				if (filestore.FileExists(fileName))
				{

					string contents = "";

					using (StreamReader isfs = new StreamReader(filestore.OpenFile(fileName, FileMode.Open)))
					{
						contents = isfs.ReadToEnd();
					}


					this.initFromXML(contents);
				}

				hadSuccess = true;
			}
			catch (Exception a)
			{
				string error = a.ToString();
				error = "";
			}

			return hadSuccess;
		}
		//---------------------------------------------------------------------------------------------



	}

}
