using System;
using System.Linq;
using System.Text;

namespace lordaLio.BraneFen {
    /// <summary>
    /// Code of beam. Decodier and encoder for the beam code string
    /// </summary>
    public class BeamCode {
        /// <summary>
        /// Holds every field of the last decoded or encoded code, so fields this class does not
        /// model (6, 7, 12, 13) survive a round trip unchanged.
        /// </summary>
        private string[] rawCodeData;
        private string beamCode;
        private bool useDelimitedOutput;
        private bool useOnTable;
        private bool allowNailing;
        private string grade;
        private string info;
        private string code;
        private bool bottomPlate;
        private string windowCode;
        private string material;
        private BeamLengthCorrection straightCut;
        private string name;

        /// <summary>
        /// Create a new beam code instance
        /// </summary>
        public BeamCode() {
            beamCode = String.Empty;
            UseOnTable = true;
            AllowNailing = true;
            Material = String.Empty;
            Grade = String.Empty;
            Info = String.Empty;
            StraightCut = BeamLengthCorrection.Normal;
            WindowCode = String.Empty;
            Code = String.Empty;
            BottomPlate = false;
            Name = String.Empty;
            // Any property setter also sets this, so a default instance always encodes in the
            // delimited form.
            useDelimitedOutput = true;
        }

        /// <summary>
        /// Create a new beam code instance and decode the 
        /// supplied base beam code string
        /// </summary>
        /// <param name="beamCode"></param>
        public BeamCode(string beamCode)
            : this() {

            this.beamCode = beamCode;

            // A null string throws here; an empty string yields one empty part and is kept as a
            // plain code.
            string[] codeParts = beamCode.Split(';');

            //check if beamcode are in the new format
            if(codeParts.Length <= 8) {
                //set code
                Code = codeParts[0];
                
                //not in the Delimited format
                useDelimitedOutput = false;

                //do not decode anything
                return;
            }

            //use the delimite output format from now on
            rawCodeData = codeParts;

            //set values
            AllowNailing = codeParts[8] == String.Empty || codeParts[8].Equals("yes", StringComparison.OrdinalIgnoreCase);
            // An empty field counts as yes for table use and nailing, while bottom plate needs an
            // explicit yes.
            UseOnTable = codeParts[5] == String.Empty || codeParts[5].Equals("yes", StringComparison.OrdinalIgnoreCase);
            BottomPlate = codeParts[4].Equals("yes", StringComparison.OrdinalIgnoreCase);
            Material = codeParts[1];
            WindowCode = codeParts[3];
            Code = codeParts[0];

            // A non-numeric field leaves val at 0, and values outside 0..2 are also forced to 0,
            // so "7" decodes as (BeamLengthCorrection)0.
            int val;
            int.TryParse(codeParts[2], out val);
            
            //check the straight length corrections 
            if(val < 0 || val > 2)
                val = 0;

            //enumtype
            StraightCut = (BeamLengthCorrection)val;

            // Grade, info and name are optional trailing fields; a nine-field code leaves them
            // empty.
            if(codeParts.Length > 9) {
                Grade = codeParts[9];
            }

            if(codeParts.Length > 10) {
                Info = codeParts[10];
            }

            if(codeParts.Length > 11) {
                Name = codeParts[11];
            }

            //use the delimite output format from now on
            useDelimitedOutput = true;
        }

        /// <summary>
        /// Create a new array of string of a length of 14 and 
        /// fill it with empty strings. An existing array that is too
        /// short to hold all fields is extended with empty strings.
        /// </summary>
        private void CreateRawCodeData() {
            // A fresh array has 14 slots, but a decoded array with 9 to 11 fields is only grown to
            // 12, so field count depends on the source.
            if(rawCodeData == null) {
                rawCodeData = new string[14];
                for(int i = 0; i < rawCodeData.Length; i++)
                    rawCodeData[i] = String.Empty;
            }
            else if(rawCodeData.Length < 12) {
                int oldLength = rawCodeData.Length;
                Array.Resize(ref rawCodeData, 12);
                for(int i = oldLength; i < rawCodeData.Length; i++)
                    rawCodeData[i] = String.Empty;
            }
        }

        /// <summary>
        /// Gets or sets if the beam should be usable on a table.
        /// </summary>
        public bool UseOnTable {
            get { return useOnTable; }
            set {
                useOnTable = value;
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Get or set if all kind of nailing is allaowd for this beam
        /// </summary>
        public bool AllowNailing {
            get { return allowNailing; }
            set {
                allowNailing = value;
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Gets or sets the grade of the beam.
        /// </summary>
        public string Grade {
            get { return grade; }
            set {
                grade = value;
                
                //mark to output as delimited string
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Gets or sets additional information that can be attached to the beam
        /// </summary>
        public string Info {
            get { return info; }
            set {
                info = value;
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Gets or sets the beam code of the model element
        /// </summary>
        public string Code {
            get { return code; }
            set {
                code = value;
                useDelimitedOutput = true;
            }
        }


        /// <summary>
        /// Get or sets if the beam runs as bottom plate
        /// </summary>
        public bool BottomPlate {
            get { return bottomPlate; }
            set {
                bottomPlate = value;
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Gets or sets the code for using the beam  as a window
        /// </summary>
        public string WindowCode {
            get { return windowCode; }
            set {
                windowCode = value;
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Gets or sets the material of the beam.
        /// </summary>

        public string Material {
            get { return material; }
            set {
                material = value;
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Gets or sets the behaviour of the beam if the xl of the beam 
        /// does not match to the real length of the beam. This is just
        /// an informal flag and may be ignorable.
        /// </summary>
        public BeamLengthCorrection StraightCut {
            get { return straightCut; }
            set {
                straightCut = value;
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Gets or sets the beam name. This is the long name of the top side
        /// </summary>
        public string Name {
            get { return name; }
            set {
                name = value;
                useDelimitedOutput = true;
            }
        }

        /// <summary>
        /// Encode the internal representation of the beam code to a properly
        /// formated beam code string
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Plain codes are returned exactly as given until some property is set; after that the
            // delimited form is built.
            if(useDelimitedOutput)
                CreateRawCodeData();
            else
                return beamCode;

            //write settings to array
            rawCodeData[0] = Code;
            rawCodeData[1] = Material;

            // An empty field 2 stays empty only for None; any other value, including a stored
            // field with None, is written as its number.
            if(rawCodeData[2] == String.Empty && StraightCut == BeamLengthCorrection.Normal) {
                rawCodeData[2] = String.Empty;
            }
            else {
                rawCodeData[2] = ((int)StraightCut).ToString();
            }
            rawCodeData[3] = WindowCode;
            if(BottomPlate) {
                rawCodeData[4] = "YES";
            }
            else {
                // With bottom plate off, an existing "NO" is kept and any other non-empty text is
                // cleared, so off never adds text of its own.
                if(rawCodeData[4] != String.Empty && !rawCodeData[4].Equals("NO", StringComparison.OrdinalIgnoreCase)) {
                    rawCodeData[4] = String.Empty;
                }
            }

            // Table use and nailing keep an existing "YES" or empty field and otherwise clear it;
            // only the off state writes "NO".
            if(UseOnTable) {
                if(rawCodeData[5] != String.Empty && !rawCodeData[5].Equals("YES", StringComparison.OrdinalIgnoreCase)) {
                    rawCodeData[5] = String.Empty;
                }
            }
            else {
                rawCodeData[5] = "NO";
            }

            if(AllowNailing) {
                if(rawCodeData[8] != String.Empty && !rawCodeData[8].Equals("YES", StringComparison.OrdinalIgnoreCase)) {
                    rawCodeData[8] = String.Empty;
                }
            }
            else {
                rawCodeData[8] = "NO";
            }

            rawCodeData[9] = Grade;
            rawCodeData[10] = Info;

            rawCodeData[11] = Name;

            //build return
            StringBuilder sb = new StringBuilder();
            // Null and empty fields become empty, and every field is trimmed, so spaces inside a
            // field survive but edge spaces do not.
            foreach(string s in rawCodeData) {
                string val = s;
                if(String.IsNullOrEmpty(val))
                    val = String.Empty;

                sb.Append(val.Trim());
                sb.Append(";");
            }

            string returnValue = sb.ToString();
            // Drops the trailing separator; with 12 fields the result has 11 semicolons.
            return returnValue.Substring(0, returnValue.Length - 1);
        }

    }
}
