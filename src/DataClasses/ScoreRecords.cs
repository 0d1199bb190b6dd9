/*
 * Holds game results and keeps them as XML. ScoreRecord is one finished game, with its time split
 * into day, hour, minute and second parts. ScoreXML owns the list of records. Loading goes from
 * isolated storage or a file, through XmlSerializer, into initFrom, which rebuilds Records with
 * fresh ScoreRecord copies. Saving goes the other way through toXML or saveToXMLFile. Calling
 * sortRecordsHighToLow or keepTopRecords reorders the list and rewrites every Rank, so call one of
 * them before showing ranks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using Microsoft.Xna.Framework;

namespace DorsaRio.DataClasses
{
	[Serializable]
	[XmlRootAttribute("ScoreRecord")]
	public class ScoreRecord
	{

        /// <summary>
        /// Rank is 1-based and is rewritten by ScoreXML.sortRecordsHighToLow, so any value read
        /// from XML is replaced on the next sort.
        /// </summary>
        [XmlElement] public int Rank { get; set; }
        [XmlElement] public string DatePlayed { get; set; }
        [XmlElement] public string Category { get; set; }
        [XmlElement] public string PuzzleName { get; set; }
        [XmlElement] public string GridSize { get; set; }
        [XmlElement] public int TotalMoves { get; set; }
        [XmlElement] public int TotalDays { get; set; }
        [XmlElement] public int TotalHours { get; set; }
        [XmlElement] public int TotalMinutes { get; set; }
        [XmlElement] public int TotalSeconds { get; set; }
        /// <summary>
        /// Built from the four time parts and never stored in the XML. Hours=1, Minutes=5,
        /// Seconds=9 gives "01:05:09", and with TotalDays=2 it gives "2:01:05:09".
        /// </summary>
        [XmlIgnore]
        public string TotalTime 
        { 
            get {
                string timestr = "";
                if (TotalDays > 0)
                {
                    timestr += TotalDays + ":";
                }

                //the other ones we always want to show
                timestr += TotalHours.ToString().PadLeft(2, '0') + ":" + TotalMinutes.ToString().PadLeft(2, '0') + ":" + TotalSeconds.ToString().PadLeft(2, '0');

                return timestr;
            }
        }
        /// <summary>
        /// Score is the first sort key and sorts descending. Ties fall back to the time parts, then
        /// to TotalMoves.
        /// </summary>
        [XmlElement] public float Score { get; set; }

		//members
		
		//---------------------------------------------------------------------------------------------
		public void initFrom(object copy)
		{
			// same as the other initFrom, but type safe
			initFrom((ScoreRecord)copy);
		}
		//---------------------------------------------------------------------------------------------
		public void initFrom(ScoreRecord copy = null)
		{
			//initialize teh default values
            Rank = 0;
            DatePlayed = "";
            Category = "";
            PuzzleName = "";
            GridSize = "";
            TotalMoves = 0;
            TotalDays = 0;
            TotalHours = 0;
            TotalMinutes = 0;
            TotalSeconds = 0;
            Score = 0;

			//time to load the copy, assuming there was one specified
			if (copy != null)
			{
                // Strings are immutable, so sharing them with the source record is harmless. Every
                // field here is a value or a string, so the new record shares no mutable state
                // with the copy.
                Rank = copy.Rank;
                DatePlayed = copy.DatePlayed;
                Category = copy.Category;
                PuzzleName = copy.PuzzleName;
                GridSize = copy.GridSize;
                TotalMoves = copy.TotalMoves;
                TotalDays = copy.TotalDays;
                TotalHours = copy.TotalHours;
                TotalMinutes = copy.TotalMinutes;
                TotalSeconds = copy.TotalSeconds;
                Score = copy.Score;
			}

        }

        //---------------------------------------------------------------------------------------------
		public ScoreRecord()
		{
			// default constructor
			initFrom();
		}
		//---------------------------------------------------------------------------------------------
		public ScoreRecord(object copy){
			// A null argument casts to a null ScoreRecord and yields the defaults. An object of
			// any other type throws InvalidCastException.
			initFrom(copy); // same as above, but type safe
		}

	}

    //---------------------------------------------------------------------------------------------
    [Serializable]
	[XmlRootAttribute("ScoreXML")]
	public class ScoreXML
	{
        // member variables
  		[XmlIgnore]
  		public string fileName = "DorsaRio_ScoreData.xml";
  		
        /// <summary>
        /// With XmlElement on a List, XmlSerializer writes each record as its own repeated element,
        /// with no wrapper element around them.
        /// </summary>
        [XmlElement]
        public List<ScoreRecord> Records {get; set;}

  		
  		//---------------------------------------------------------------------------------------------
        public void initFrom(object copy)
        {
            // same as the other initFrom, but type safe
            initFrom((ScoreXML)copy);
        }
        //---------------------------------------------------------------------------------------------
        public void initFrom(ScoreXML copy = null)
        {
          	//initialize teh default values
            Records = new List<ScoreRecord>();
            Records.Clear();

  			
  			//time to load the copy, assuming there was one specified
  			if (copy != null)
  			{
                // Each record is wrapped in a new ScoreRecord, so changing this list later leaves
                // the source untouched. The source's Records must not be null.
                for (int i = 0; i < copy.Records.Count; i++) {
                    Records.Add(new ScoreRecord(copy.Records[i]));
                }
  			}

        }
        //---------------------------------------------------------------------------------------------
  		public ScoreXML()
  		{
  			// default constructor
  			initFrom();
  		}
  		//---------------------------------------------------------------------------------------------
  		public ScoreXML(object copy){
  			initFrom(copy); // same as above, but type safe
  		}
        



        //read from XML
        //---------------------------------------------------------------------------------------------
        public bool initFromXMLFile(string _filename)
        {
            // Returns false on any failure, including a missing file, bad XML, or a root element
            // that isn't ScoreXML.
            bool hadSuccess = false;

            try
            {

                XmlSerializer xmlIn;
                FileStream fs;
                object data;

                //file reader
                xmlIn = new XmlSerializer(this.GetType());
                // The using block closes the file even when Deserialize throws.
                using (fs = new FileStream(_filename, FileMode.Open))
                    data = xmlIn.Deserialize(fs);
                // If initFrom throws after this point, the catch below turns the result back to
                // false.
                hadSuccess = true;

                //call the initilize function to receive the data passed in
                initFrom(data);
            }
            catch
            {
                hadSuccess = false;
            }

            return hadSuccess;
        }
        //---------------------------------------------------------------------------------------------
        public void initFromXML(string xmlString)
        {
            // A blank string gives an empty list instead of an XmlSerializer error. A null string
            // throws from Trim.
            if (xmlString.Trim() == "")
            {
                // create an empty element so initialize the options
                initFrom();
                return; //early out here
            }

            XmlSerializer xmlIn = new XmlSerializer(this.GetType());
            StringReader reader = new StringReader(xmlString);
            XmlTextReader xmlReader = new XmlTextReader(reader);
            // A document that declares a DTD makes the reader throw. Errors here reach the caller,
            // and Records is left as it was.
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
            // A null name throws NullReferenceException from Trim, before this check can run.
            if (_filename.Trim() == "")
            {
                throw new Exception("No filename was specified! Please provide a valid file name first!");
            }

            // Without overwrite, an existing file is never touched and the method throws instead.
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

            // StringWriter reports UTF-16 in the declaration. The header is changed because
            // saveAndroidFile writes the text with a StreamWriter, which writes UTF-8 by default.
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

                // The old file is deleted first, so CreateFile starts from an empty file.
                if (filestore.FileExists(fileName))
                {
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
                // Any exception only turns the result to false, and its text is thrown away.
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

                // A missing file still returns true, with Records unchanged. An empty file gives
                // an empty list through initFromXML.
                if (filestore.FileExists(fileName))
                {

                    string contents = "";

                    using (StreamReader isfs = new StreamReader(filestore.OpenFile(fileName, FileMode.Open)))
                    {
                        contents = isfs.ReadToEnd();
                    }


                    this.initFromXML(contents);
                }

                // Bad XML throws before initFrom runs, so Records keeps its old contents and the
                // method returns false.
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
        public void sortRecordsHighToLow()
        {
            // Stable passes run from the least to the most important key, so the final order is
            // highest Score first. Ties then go to fewer days, hours, minutes and seconds, and
            // then to fewer moves. Two records scoring 100, at 0:02:10 and 0:02:05, end with the
            // 0:02:05 record first. Lists of zero or one record skip sorting but still get ranks.
            if (Records.Count() > 1)
            {
                // OrderBy keeps records that compare equal in their order, so each later pass
                // leaves the ties it finds as the passes before it ordered them.
                //sort by moves
                try
                {
                    // Ascending order puts the fewest moves first. This is the last tie-breaker,
                    // because every later pass overrides it.
                    Records = Records.OrderBy(r => r, Comparer<ScoreRecord>.Create(delegate(ScoreRecord x, ScoreRecord y)
                    {
                        return x.TotalMoves.CompareTo(y.TotalMoves);
                    })).ToList();
                }
                catch (Exception e) { }

                //seconds
                try
                {
                    Records = Records.OrderBy(r => r, Comparer<ScoreRecord>.Create(delegate(ScoreRecord x, ScoreRecord y)
                    {
                        return x.TotalSeconds.CompareTo(y.TotalSeconds);
                    })).ToList();
                }
                catch (Exception e) { }

                //minutes
                try
                {
                    Records = Records.OrderBy(r => r, Comparer<ScoreRecord>.Create(delegate(ScoreRecord x, ScoreRecord y)
                    {
                        return x.TotalMinutes.CompareTo(y.TotalMinutes);
                    })).ToList();
                }
                catch (Exception e) { }

                //hours
                try
                {
                    Records = Records.OrderBy(r => r, Comparer<ScoreRecord>.Create(delegate(ScoreRecord x, ScoreRecord y)
                    {
                        return x.TotalHours.CompareTo(y.TotalHours);
                    })).ToList();
                }
                catch (Exception e) { }

                //days
                try
                {
                    Records = Records.OrderBy(r => r, Comparer<ScoreRecord>.Create(delegate(ScoreRecord x, ScoreRecord y)
                    {
                        return x.TotalDays.CompareTo(y.TotalDays);
                    })).ToList();
                }
                catch (Exception e) { }

                //sort primarily by score
                try
                {
                    // The delegate's parameters are named in swapped order, so
                    // x.Score.CompareTo(y.Score) compares the second record with the first, giving
                    // descending order. With scores 80 and 95, the 95 record comes first.
                    Records = Records.OrderBy(r => r, Comparer<ScoreRecord>.Create(delegate(ScoreRecord y, ScoreRecord x)
                    {
                        return x.Score.CompareTo(y.Score);
                    })).ToList();
                }
                catch (Exception e) { }

            }

            //fix the Ranks now that is is in order
            for (int i = 0; i < Records.Count; i++)
            {
                // The first record after the sort gets Rank 1, the second Rank 2, and so on.
                Records[i].Rank = i + 1;
            }

        }
        //---------------------------------------------------------------------------------------------
        public void keepTopRecords(int recordCountToKeep)
        {
            //make sure the current data is sorted
            sortRecordsHighToLow();

            //decide if we even need to do anything
            if (Records.Count() > recordCountToKeep)
            {

                // keepTopRecords sorts first, then trims the list to the top recordCountToKeep
                // records. With 12 records and recordCountToKeep 10, records ranked 1 to 10 stay.
                // A zero or negative count leaves the list untouched, because recordsToSave is not
                // above zero.
                List<ScoreRecord> alist = new List<ScoreRecord>();
                alist.Clear();


                //count out how many we are going to save,
                int recordsToSave = recordCountToKeep;
                if (Records.Count() < recordsToSave)
                {
                    recordsToSave = Records.Count;
                }


                if (recordsToSave > 0)
                {
                    //put the top few into our temp record
                    for (int i = 0; i < recordsToSave; i++)
                    {
                        // These are references to the same record objects, held in a temporary
                        // list so that Records can be cleared and refilled.
                        alist.Add(Records[i]);
                    }

                    //destory everything and load from the temp list
                    Records.Clear();
                    for (int i = 0; i < recordsToSave; i++)
                    {
                        Records.Add(alist[i]);
                    }

                    // Renumbers Rank on the trimmed list.
                    sortRecordsHighToLow();


                }

            }
        }



	}
}
