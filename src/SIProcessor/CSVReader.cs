/*
 * Turns CSV and text files under assets/testlab into generated C# source text: enums of symptom
 * and illness names, illness and room definition classes, and static illness declarations.
 * CSVHandler is the Unity entry point, and each of its public methods makes a fresh CSVReader. On
 * that reader it first calls a CSVReaderGO* method, which fills one of the reader's list fields,
 * and then the matching Print* method, which writes that list out. The two Mancure methods are
 * different: each reads and writes within a single call. The definition readers turn names into
 * MC_ enum values with a case-insensitive Enum.Parse after removing spaces, so a name that matches
 * no member throws and stops the run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using SIProcessor;

/// <summary>
/// Declared outside the namespace and has no members, so adding it to a GameObject adds no
/// behaviour.
/// </summary>
public class MancureConditions : MonoBehaviour
{

}

namespace SIProcessor
{
    /// <summary>
    /// Unity component whose methods drive the generators; because each method creates its own
    /// CSVReader, no parsed list carries over from one call to the next.
    /// </summary>
    public class CSVHandler : MonoBehaviour
    {
        // Start is called before the first frame update

        public string path;

        /// <summary>
        /// Runs once when the component starts and writes the IllnessType2 enum before the
        /// declarations that refer to its members, both from the same CSV.
        /// </summary>
        void Start()
        {
            var csvReader = new CSVReader();
            csvReader.CSVReaderGOMancureSetIllnessEnum("assets/testlab/symptomsillnessprocessor/MancureConditions.csv", "assets/testlab/symptomsillnessprocessor/MancureEnum.txt");
            csvReader.CSVReaderGOMancure("assets/testlab/symptomsillnessprocessor/MancureConditions.csv","assets/testlab/symptomsillnessprocessor/Mancure.txt");
        }

        public void ExtractMancureSymptoms()
        {

            // With the prefix emptied, the paths below resolve against the process's current
            // working directory.
            path = string.Empty;
            var csvReader = new CSVReader();
            // Fills csvReader.symptomsList; PrintFileSymptomsEnum iterates that field, so calling
            // it first on a fresh reader would throw NullReferenceException.
            csvReader.CSVReaderGOSymptomsEnum(path+"assets/testlab/symptomsillnessprocessor/SymptomsList.csv");
            csvReader.PrintFileSymptomsEnum(path + "assets/testlab/symptomsillnessprocessor/SymptomDefinition.cs");
        }

        public void ExtractSymptoms()
        {

            path = string.Empty;
            var csvReader = new CSVReader();
            csvReader.CSVReaderGOSymptomsEnum(path + "assets/testlab/symptomsillnessprocessor/SymptomsList.csv");
            csvReader.PrintFileSymptomsEnum(path + "assets/testlab/symptomsillnessprocessor/SymptomDefinition.cs");
        }

        public void ExtractIllnesses()
        {

            path = string.Empty;
            var csvReader = new CSVReader();
            // Fills illnessList, which PrintFileIllnessEnum reads on the next line.
            csvReader.CSVReaderGOIllnessEnum(path + "assets/testlab/symptomsillnessprocessor/IllnessList.csv");
            csvReader.PrintFileIllnessEnum(path + "assets/testlab/symptomsillnessprocessor/IllnessDefinition.cs");
        }

        public void CreateIllnessSymptomsPairs()
        {

            path = string.Empty;
            var csvReader = new CSVReader();
            // Fills illnessDefinitionList, which PrintFileIllnessDefinitionsClasses requires; the
            // read must come first.
            csvReader.CSVReaderGOIllnessDefinition(path + "assets/testlab/symptomsillnessprocessor/IllnessList.csv");
            csvReader.PrintFileIllnessDefinitionsClasses(path + "assets/testlab/symptomsillnessprocessor/IllnessClassDefinition.cs");
        }

        public void CreateRoomSymptomsPairs()
        {

            path = string.Empty;
            var csvReader = new CSVReader();
            // Fills roomDefinitionList, which PrintFileIRoomDefinitionsClasses requires; the read
            // must come first.
            csvReader.CSVReaderGORoomDefinition(path + "assets/testlab/symptomsillnessprocessor/RoomsSymptoms.csv");
            csvReader.PrintFileIRoomDefinitionsClasses(path + "assets/testlab/symptomsillnessprocessor/RoomClassDefinition.cs");
        }

    }

    /// <summary>
    /// Holds the parsed lists between a read call and a print call; each CSVReaderGO* method
    /// replaces its list with a new one instead of appending, so repeated reads do not accumulate.
    /// </summary>
    public class CSVReader
    {

        /// <summary>
        /// Holds raw lines from CSVReaderGOSymptomsEnum, but the two Mancure methods also overwrite
        /// it with generated text.
        /// </summary>
        public List<string> symptomsList;
        public List<string> illnessList;
        public List<MC_IllnessRecord> illnessDefinitionList;
        public List<MC_RoomSymptomsData> roomDefinitionList;

        /// <summary>
        /// Adds each whole line without splitting, so any commas stay in the entry;
        /// PrintFileSymptomsEnum later removes only spaces.
        /// </summary>
        public void CSVReaderGOSymptomsEnum(string fPath)
        {
            symptomsList = new List<string>();

            using (var reader = new StreamReader(fPath))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {

                    symptomsList.Add(line.ToString());
                }
            }
        }

        /// <summary>
        /// Splits each line on commas, taking column 0 as the name and columns 1–4 as four symptom
        /// members; columns past 4 are ignored, and a line with fewer than five fields throws
        /// IndexOutOfRangeException. Example: "A,B,C,D,E" becomes a declaration of A with name "A",
        /// type IllnessType2.A, and SpecialSymptomType2.B, C, D, E.
        /// </summary>
        public void CSVReaderGOMancure(string fPathRead, string fPathWrite)
        {
            symptomsList = new List<string>();

            using (var reader = new StreamReader(fPathRead))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] symptoms = line.Split(',');
                    symptomsList.Add(
                        "public static readonly Illness "+symptoms[0]+ " = new SpecialIllness(\n" +
                        "name: \""+symptoms[0]+ "\",\n" +
                        "type: IllnessType2."+symptoms[0]+",\n" +
                        "coloredSymtoms: new List<SpecialSymptomType2> {\n"+
                        "SpecialSymptomType2."+symptoms[1]+",\n"+
                        "SpecialSymptomType2."+symptoms[2]+",\n"+
                        "SpecialSymptomType2."+symptoms[3]+",\n"+
                        "SpecialSymptomType2."+symptoms[4]+"\n"+
                        "}\n" +
                        ");\n\n"
                        );
                }
            }

            // Each stored entry already ends in "\n\n", and WriteLine adds another newline, so
            // declarations are separated by blank lines.
            using (var writer = new StreamWriter(fPathWrite))
            {
                foreach (string i in symptomsList)
                {

                    writer.WriteLine(i);
                }
                writer.Close();
            }
        }

        /// <summary>
        /// Writes "public enum IllnessType2 {" followed by column 0 plus a comma for each line; C#
        /// accepts the trailing comma on the last member. Unlike the other generators, this one
        /// does not remove spaces from names.
        /// </summary>
        public void CSVReaderGOMancureSetIllnessEnum(string fPathRead, string fPathWrite)
        {
            symptomsList = new List<string>();

            using (var reader = new StreamReader(fPathRead))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] symptoms = line.Split(',');
                    symptomsList.Add(
                        symptoms[0] +","
                        );
                }
            }

            using (var writer = new StreamWriter(fPathWrite))
            {
                writer.WriteLine("public enum IllnessType2\n{");
                foreach (string i in symptomsList)
                {

                    writer.WriteLine(i);
                }
                writer.WriteLine("}\n");
                writer.Close();
            }
        }

        /// <summary>
        /// Keeps only the first comma-separated field of each line; a line with no commas is kept
        /// whole.
        /// </summary>
        public void CSVReaderGOIllnessEnum(string fPath)
        {
            illnessList = new List<string>();

            using (var reader = new StreamReader(fPath))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] symptoms = line.Split(',');
                    illnessList.Add(symptoms[0]);
                }
            }
        }
        /// <summary>
        /// Column 0 is the illness, column 1 is skipped, and columns 2 onward are symptoms. Empty
        /// cells are skipped, so trailing commas are harmless, but a cell of only spaces passes the
        /// check, becomes "" after Replace, and then Enum.Parse throws. Example: "Common
        /// Cold,x,Runny Nose,,Cough" gives CommonCold with [RunnyNose, Cough], provided those
        /// members exist.
        /// </summary>
        public void CSVReaderGOIllnessDefinition(string fPath)
        {
            illnessDefinitionList = new List<MC_IllnessRecord>();

            using (var reader = new StreamReader(fPath))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] data = line.Split(',');
                    List<MC_SymptomsCore> syms = new List<MC_SymptomsCore>();
                    for (int i = 2; i < data.Length; i++)
                    {
                        if (data[i] != string.Empty)
                            syms.Add((MC_SymptomsCore)Enum.Parse(typeof(MC_SymptomsCore), data[i].Replace(" ", string.Empty), true));
                    }
                    illnessDefinitionList.Add(new MC_IllnessRecord(
                        (MC_IllnessCore)Enum.Parse(typeof(MC_IllnessCore), data[0].Replace(" ", string.Empty), true),
                        syms.ToArray()
                        ));
                }
            }
        }
        /// <summary>
        /// Same parsing as CSVReaderGOIllnessDefinition, except that symptoms start at column 1
        /// because no column is skipped after the room name.
        /// </summary>
        public void CSVReaderGORoomDefinition(string fPath)
        {
            roomDefinitionList = new List<MC_RoomSymptomsData>();

            using (var reader = new StreamReader(fPath))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] data = line.Split(',');
                    List<MC_SymptomsCore> syms = new List<MC_SymptomsCore>();
                    for (int i = 1; i < data.Length; i++)
                    {
                        if (data[i] != string.Empty)
                            syms.Add((MC_SymptomsCore)Enum.Parse(typeof(MC_SymptomsCore), data[i].Replace(" ", string.Empty), true));
                    }
                    roomDefinitionList.Add(new MC_RoomSymptomsData(
                        (MC_RoomCore)Enum.Parse(typeof(MC_RoomCore), data[0].Replace(" ", string.Empty), true),
                        syms.ToArray()
                        ));
                }
            }
        }

        /// <summary>
        /// Writes an enum SymptomsCore inside namespace SIProcessor, with one member per line
        /// (spaces removed, comma appended) and COUNT last. Under default numbering, COUNT then
        /// equals the number of lines read. The space variable stays empty, so the output has no
        /// indentation.
        /// </summary>
        public void PrintFileSymptomsEnum(string fPath)
        {
            StreamWriter writer = new StreamWriter(fPath);
            string space = string.Empty;
            writer.WriteLine(space + "namespace SIProcessor");
            writer.WriteLine(space + "{");
            writer.WriteLine(space + "enum SymptomsCore");
            writer.WriteLine(space + "{");
            foreach (string i in symptomsList)
            {

                writer.WriteLine(space + i.Replace(" ", string.Empty) + ",");
            }
            writer.WriteLine(space + "COUNT");
            writer.WriteLine(space + "}");
            writer.WriteLine(space + "}");
            writer.Close();
        }

        /// <summary>
        /// Same layout as PrintFileSymptomsEnum, but indented: the space variable grows by three
        /// spaces per nesting level, so members sit six spaces in, and the two Remove(0, 3) calls
        /// step the indentation back out for the closing braces.
        /// </summary>
        public void PrintFileIllnessEnum(string fPath)
        {
            StreamWriter writer = new StreamWriter(fPath);
            string space = string.Empty;
            writer.WriteLine(space + "namespace SIProcessor");
            writer.WriteLine(space + "{");
            space += "   ";
            writer.WriteLine(space + "enum IllnessCore");
            writer.WriteLine(space + "{");
            space += "   ";
            foreach (string i in illnessList)
            {

                writer.WriteLine(space + i.Replace(" ", string.Empty) + ",");
            }
            writer.WriteLine(space + "COUNT");
            space = space.Remove(0, 3);
            writer.WriteLine(space + "}");
            space = space.Remove(0, 3);
            writer.WriteLine(space + "}");
            writer.Close();
        }

        /// <summary>
        /// Emits an IllnessClassDefinition class whose Init adds one line per record, such as
        /// "illnessPool.Add(new IllnessData(IllnessCore.X ,SymptomsCore.A ,SymptomsCore.B));".
        /// ToString on the MC_ values gives member names, so the generated file compiles only if
        /// IllnessCore and SymptomsCore have members with those names.
        /// </summary>
        public void PrintFileIllnessDefinitionsClasses(string fPath)
        {
            StreamWriter writer = new StreamWriter(fPath);
            string space = string.Empty;
            writer.WriteLine(space + "using System;");
            writer.WriteLine(space + "using System.IO;");
            writer.WriteLine(space + "using System.Collections.Generic;");
            writer.WriteLine(space + "namespace SIProcessor");
            writer.WriteLine(space + "{");
            space += "   ";
            writer.WriteLine(space + "public class IllnessClassDefinition");
            writer.WriteLine(space + "{");
            space += "   ";
            writer.WriteLine(space + "List<IllnessData> illnessPool;");
            writer.WriteLine(space + "public void Init()");
            writer.WriteLine(space + "{");
            space += "   ";
            writer.WriteLine(space + "illnessPool = new List<IllnessData>();");
            foreach (MC_IllnessRecord i in illnessDefinitionList)
            {
                writer.Write(space + "illnessPool.Add(new IllnessData(" + "IllnessCore." + i.illnessType.ToString());
                foreach (MC_SymptomsCore j in i.symptomsList)
                {
                    writer.Write(" ," + "SymptomsCore." + j.ToString());
                }
                writer.WriteLine("));");
            }
            // Three Substring(3) calls undo the three indentation steps added above, one for each
            // closing brace.
            space = space.Substring(3);
            writer.WriteLine(space + "}");
            space = space.Substring(3);
            writer.WriteLine(space + "}");
            space = space.Substring(3);
            writer.WriteLine(space + "}");
            writer.Close();
        }
        /// <summary>
        /// Room counterpart of PrintFileIllnessDefinitionsClasses: it emits RoomClassDefinition,
        /// whose Init fills roomPool with RoomSymptomsData entries of the form RoomCore.X followed
        /// by each SymptomsCore member.
        /// </summary>
        public void PrintFileIRoomDefinitionsClasses(string fPath)
        {
            StreamWriter writer = new StreamWriter(fPath);
            string space = string.Empty;
            writer.WriteLine(space + "using System;");
            writer.WriteLine(space + "using System.IO;");
            writer.WriteLine(space + "using System.Collections.Generic;");
            writer.WriteLine(space + "namespace SIProcessor");
            writer.WriteLine(space + "{");
            space += "   ";
            writer.WriteLine(space + "public class RoomClassDefinition");
            writer.WriteLine(space + "{");
            space += "   ";
            writer.WriteLine(space + "List<RoomSymptomsData> roomPool;");
            writer.WriteLine(space + "public void Init()");
            writer.WriteLine(space + "{");
            space += "   ";
            writer.WriteLine(space + "roomPool = new List<RoomSymptomsData>();");
            foreach (MC_RoomSymptomsData i in roomDefinitionList)
            {
                writer.Write(space + "roomPool.Add(new RoomSymptomsData(" + "RoomCore." + i.roomType.ToString());
                foreach (MC_SymptomsCore j in i.symptomsList)
                {
                    writer.Write(" ," + "SymptomsCore." + j.ToString());
                }
                writer.WriteLine("));");
            }
            // Unwinds the three indentation levels in step with the three closing braces.
            space = space.Substring(3);
            writer.WriteLine(space + "}");
            space = space.Substring(3);
            writer.WriteLine(space + "}");
            space = space.Substring(3);
            writer.WriteLine(space + "}");
            writer.Close();
        }
    }

}
