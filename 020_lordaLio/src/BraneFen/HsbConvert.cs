/*
 * Converts between this namespace's types and garviNix. The unit and text-format methods pass
 * their arguments unchanged to the same-named method of garviNix.Unit.HsbConvert and return its
 * result, and the three ToFormattedImperial overloads chain down to the longest one. Beam types
 * move between four forms: upper-case short codes, display names, "_k"-prefixed script names and
 * integer ids. When the string reader or the short-code writer finds no case of its own, it falls
 * back to the script-name reader or writer. Opening types, zones, door types and window types each
 * have a reading and a writing method that mirror one another. The class holds no fields, so its
 * methods can be called in any order.
 */
using System;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Provides functions for conversion between garviNix and DXA.
    /// </summary>
    public static class HsbConvert
    {
        /// <summary>
        /// Converts a millimetre value to a feet/inches string ${ft}-{i} {n}/16
        /// </summary>
        /// <param name="millimetre"></param>
        /// <returns>Formatted string </returns>
        public static string MillimetreToFeetInchesSixteen(double millimetre)
        {
            // The result comes wholly from garviNix.Unit.HsbConvert. This wrapper adds no check of
            // its own, so negative, NaN or infinite millimetre values behave as that method makes
            // them behave.
            return garviNix.Unit.HsbConvert.MillimetreToFeetInchesSixteen(millimetre);
        }

        /// <summary>
        /// Follows the same forwarding pattern as MillimetreToFeetInchesSixteen and calls the
        /// garviNix method of the same name. The text layout and any rounding are decided there,
        /// not here.
        /// </summary>
        public static string MillimetreToFeetInchesThirtyTwo(double millimetre)
        {
            return garviNix.Unit.HsbConvert.MillimetreToFeetInchesThirtyTwo(millimetre);
        }

        /// <summary>
        /// Forwards the millimetre value untouched to the garviNix method of the same name. Nothing
        /// is rounded or clamped before the call.
        /// </summary>
        public static string MillimetreToFeetInchesEight(double millimetre)
        {
            return garviNix.Unit.HsbConvert.MillimetreToFeetInchesEight(millimetre);
        }

        /// <summary>
        /// Returns the garviNix result as it is. No unit change happens before the call, so the
        /// argument must already be in millimetres, as for the other Millimetre methods.
        /// </summary>
        public static string MillimetreToEvenInches(double millimetre)
        {
            return garviNix.Unit.HsbConvert.MillimetreToEvenInches(millimetre);
        }

        /// <summary>
        /// Converts a inch to the an even inch if the decimal inch of the input value is above zero.
        /// </summary>
        /// <param name="inches"></param>
        /// <returns></returns>
        public static double ToEvenInches(double inches)
        {
            // Returns a number rather than text, so the caller can keep calculating with it. The
            // value is whatever garviNix.Unit.HsbConvert.ToEvenInches gives for the same input.
            return garviNix.Unit.HsbConvert.ToEvenInches(inches);
        }

        /// <summary>
        /// Converts inch to formatted string. There are multiple outputs
        /// possible. Default format: "%{f}' - %{i} %{n}". 
        /// Examples: 29' - 11 3/4 (%f %i %n), 35' (%f), 11 1/2 "(%i %n), 17' - 4 1/2" (%f %i). 
        /// </summary>
        /// <param name="inchValue"></param>
        /// <returns>Formatted string.</returns>
        public static string ToFormattedImperial(double inchValue, bool outputFeet, bool outputInch, bool outputHalf, bool outputQuater, bool outputEight, bool outputSixteen, bool outputThirtyTwo)
        {
            // Passes evenInch as false and hands over to the next overload, which adds the format.
            // A call here therefore ends in the ten-argument overload with the even-inch option
            // off and the format "%f %i".
            return ToFormattedImperial(inchValue, outputFeet, outputInch, outputHalf, outputQuater, outputEight, outputSixteen, outputThirtyTwo, false);
        }

        /// <summary>
        /// Converts inch to formatted string. There are multiple outputs
        /// possible. Default format: "%{f}' - %{i} %{n}". 
        /// Examples: 29' - 11 3/4 (%f %i %n), 35' (%f), 11 1/2 "(%i %n), 17' - 4 1/2" (%f %i). 
        /// </summary>
        /// <param name="inchValue"></param>
        /// <returns>Formatted string.</returns>
        public static string ToFormattedImperial(double inchValue, bool outputFeet, bool outputInch, bool outputHalf, bool outputQuater, bool outputEight, bool outputSixteen, bool outputThirtyTwo, bool evenInch)
        {
            // Supplies the format string "%f %i". A caller who wants another token layout, such as
            // one that includes %n, must call the ten-argument overload directly.
            return ToFormattedImperial(inchValue, outputFeet, outputInch, outputHalf, outputQuater, outputEight, outputSixteen, outputThirtyTwo, evenInch, "%f %i");
        }

        /// <summary>
        /// Converts inch to formatted string. There are multiple outputs
        /// possible. Default format: "%{f}' - %{i} %{n}". 
        /// Examples: 29' - 11 3/4 (%f %i %n), 35' (%f), 11 1/2 "(%i %n), 17' - 4 1/2" (%f %i). 
        /// </summary>
        /// <param name="inchValue"></param>
        /// <returns>Formatted string.</returns>
        public static string ToFormattedImperial(double inchValue, bool outputFeet, bool outputInch, bool outputHalf, bool outputQuater, bool outputEight, bool outputSixteen, bool outputThirtyTwo, bool evenInch, string format)
        {
            // Both shorter overloads end here. The seven output flags, evenInch and format are
            // passed in their declared order. Swapping two bool arguments at a call site still
            // compiles and silently changes the output, so keep the order intact when editing
            // either side.
            return garviNix.Unit.HsbConvert.ToFormattedImperial(inchValue, outputFeet, outputInch, outputHalf, outputQuater, outputEight, outputSixteen, outputThirtyTwo, evenInch, format);
        }

        /// <summary>
        /// Converts a unit number string to a double value.
        /// </summary>
        /// <param name="number">Number to convert.</param>
        /// <param name="notation">Unit notation of input.</param>
        /// <returns>Number in millimetre</returns>
        public static double ToUnitNumber(string number, UnitNotation notation)
        {
            // Reading the text into a number happens wholly in garviNix, with notation telling it
            // how the text is written. What comes back for empty, null or malformed text is
            // decided by that method, because this wrapper checks nothing first.
            return garviNix.Unit.HsbConvert.ToUnitNumber(number, notation);
        }

        /// <summary>
        /// Converts a unit value to a string
        /// </summary>
        /// <param name="number">Number to convert in millimetre.</param>
        /// <param name="notation">Unit notation of output.</param>
        /// <param name="precision">Number of decimals of output.</param>
        /// <returns></returns>
        public static string ToUnitString(double number, UnitNotation notation, int precision)
        {
            // precision is passed through untouched, so the range it accepts and the rounding it
            // applies are those of the garviNix method.
            return garviNix.Unit.HsbConvert.ToUnitString(number, notation, precision);
        }

        /// <summary>
        /// Converts a imperial unit string like 7'5 3/8 to a number.
        /// </summary>
        /// <param name="imperial">Imperial unit string.</param>
        /// <returns>Parsed number.</returns>
        public static double ParseImperial(string imperial)
        {
            // Forwards the text exactly as given. No trimming, null check or culture handling is
            // added before garviNix parses it.
            return garviNix.Unit.HsbConvert.ParseImperial(imperial);
        }


        /// <summary>
        /// Converts the double to a fractionalstring (7.5 = 7 1/2)
        /// </summary>
        /// <param name="input"></param>
        /// <param name="precision">1=1/2, 2=1/4, 3=1/8, 4=1/16, 5=1/32, 6=1/64</param>
        /// <returns></returns>
        public static string DoubleToFractionalString(double input, int precision)
        {
            // The wrapper does not check that precision lies in the documented 1 to 6 range.
            // Values outside it reach garviNix unchanged.
            return garviNix.Unit.HsbConvert.DoubleToFractionalString(input, precision);
        }


        /// <summary>
        /// Converts a fractional string to a double (7 1/2 = 7.5)
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static double FractionalStringToDouble(string input)
        {
            // This reverses DoubleToFractionalString and is likewise forwarded unchanged. No
            // whitespace or null handling is added here.
            return garviNix.Unit.HsbConvert.FractionalStringToDouble(input);
        }


        /// <summary>
        /// Converts the double in degrees or radians to a formatted string representation in degrees like 20° 30' 12"
        /// </summary>
        /// <param name="input"></param>
        /// <param name="isRadians">Input is in radians</param>
        /// <param name="precision">Seconds precision. Minutes are using precision-2. Degrees treated as integer</param>
        /// <returns></returns>
        public static string DoubleToFormattedDegrees(double input, bool isRadians = false, int precision = 1)
        {
            // The defaults isRadians = false and precision = 1 are filled in at this wrapper's
            // call sites, and the wrapper always passes both values on explicitly. Any default
            // that garviNix.Unit.HsbConvert declares for these parameters therefore never applies
            // through this path.
            return garviNix.Unit.HsbConvert.DoubleToFormattedDegrees(input, isRadians, precision);
        }

        /// <summary>
        /// Converts a degree string in the format of the model imperial (like 10° 30' 49.6") into double value.
        /// </summary>
        /// <param name="formattedDegrees">Degree string in the format of the model imperial (like 10° 30' 49.6"),</param>
        /// <param name="convertToRadians">Flag to determine if the output value should be in degrees (false) or in radians (true)</param>
        /// <returns>Returns the degree as double value.</returns>
        public static double FormattedDegreesToDouble(string formattedDegrees, bool convertToRadians = false)
        {
            // As in DoubleToFormattedDegrees, convertToRadians is always passed on explicitly, so
            // the caller's choice, or false, reaches garviNix.
            return garviNix.Unit.HsbConvert.FormattedDegreesToDouble(formattedDegrees, convertToRadians);
        }

        #region BeamType

        /// <summary>
        /// Converts a DXA beam type name into a garviNix beam type.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static BeamType ToGarviNixBeamType(string name)
        {
            // Matching is exact and case-sensitive: "beam" does not match "BEAM". The cases cover
            // three name sets: the upper-case short codes, the display names returned by
            // ToGarviNixBeamTypeName, and, through the default branch, the "_k" script names. A
            // null name matches no case and goes to the default branch.
            switch (name)
            {
                // Listed explicitly, although an unmatched name would also end as None through
                // ToTslBeamType's default. This case returns without that second lookup.
                case "None":
                    return BeamType.None;

                // "SPAR" is the code that ToDxaBeamTypeName writes for Rafter, so Rafter
                // round-trips through the short codes.
                case "SPAR":
                    return BeamType.Rafter;

                // "BALK" and "BEAM" both give Beam. ToDxaBeamTypeName writes only "BALK", so a
                // beam read from "BEAM" and written again becomes "BALK".
                case "BALK":
                    return BeamType.Beam;

                case "BEAM":
                    return BeamType.Beam;

                // "FUPF" gives TopPlate and is also what ToDxaBeamTypeName writes for it.
                // SFTopPlate is a separate member with its own code "SFTOPPLATE".
                case "FUPF":
                    return BeamType.TopPlate;

                // "MIPF" and "PFET" both give MidPlate. Writing MidPlate back yields "MIPF", so
                // "PFET" is accepted on input only.
                case "MIPF":
                    return BeamType.MidPlate;

                case "PFET":
                    return BeamType.MidPlate;

                // "PFIRST" round-trips Ridge with ToDxaBeamTypeName.
                case "PFIRST":
                    return BeamType.Ridge;

                // "KEHL" for ValleyRafter and "GRAT" for HipRafter each round-trip with
                // ToDxaBeamTypeName.
                case "KEHL":
                    return BeamType.ValleyRafter;

                case "GRAT":
                    return BeamType.HipRafter;

                // "STUTZ" gives Post. RoofPost, ThroughPost and NormalPost are separate members
                // with no short code of their own.
                case "STUTZ":
                    return BeamType.Post;

                // "SCSP" gives SchraegeSparren, the member whose display name is "Sloped Rafter"
                // and whose script name is "_kSlopedRafter". None of its three names follows the
                // member name.
                case "SCSP":
                    return BeamType.SchraegeSparren;

                // "ZANG" for TieBeam and "BLSP" for HiddenRafter both round-trip with
                // ToDxaBeamTypeName.
                case "ZANG":
                    return BeamType.TieBeam;

                case "BLSP":
                    return BeamType.HiddenRafter;

                // "STBR" gives Stellbrett, the member whose display name is "Blocking". It is
                // unrelated to SFBlocking, which has its own code "SFBLOCKING".
                case "STBR":
                    return BeamType.Stellbrett;

                // "STREB", "STREBBE" and "KOPF" all give Brace. ToDxaBeamTypeName writes only
                // "STREB", so the other two are read-only aliases.
                case "STREB":
                    return BeamType.Brace;

                case "STREBBE":
                    return BeamType.Brace;

                // "KEBO" gives ValleyBoard, whose display name is "Dormer plate". ValleyLayBoard
                // is a different member that has no short code.
                case "KEBO":
                    return BeamType.ValleyBoard;

                case "KOPF":
                    return BeamType.Brace;

                // From here on the codes are upper-case English words. ToDxaBeamTypeName also
                // writes each of HEADER through KINGSTUD for the same type, so all of them
                // round-trip.
                case "HEADER":
                    return BeamType.Header;

                // "JACK" gives Jack, whose display name is "Trimmer Stud" and whose script name is
                // "_kTrimmerStud". PanelTrimmerStud is a different member.
                case "JACK":
                    return BeamType.Jack;

                case "KINGPOST":
                    return BeamType.KingPost;

                // "CRIPPLE" gives Cripple, shown as "Cripple Stud" and scripted as
                // "_kCrippleStud". PanelCrippleStud is separate.
                case "CRIPPLE":
                    return BeamType.Cripple;

                // The SF codes run the words together without spaces. The matching display names
                // keep the spaces, for example "SF Top Plate".
                case "SFTOPPLATE":
                    return BeamType.SFTopPlate;

                case "SFBOTTOMPLATE":
                    return BeamType.SFBottomPlate;

                case "SFBLOCKING":
                    return BeamType.SFBlocking;

                case "STUD":
                    return BeamType.Stud;

                case "SILL":
                    return BeamType.Sill;

                case "PURLIN":
                    return BeamType.Purlin;

                case "KINGSTUD":
                    return BeamType.KingStud;

                // "DIAGONALSTUD", "FLOORBEAM" and "SHEETING" are accepted here, but
                // ToDxaBeamTypeName has no code for these types. It writes "_kDiagonalStud",
                // "_kFloorBeam" or "_kSheeting" instead, and this method still reads those back
                // through its default branch.
                case "DIAGONALSTUD":
                    return BeamType.DiagonalStud;

                case "FLOORBEAM":
                    return BeamType.FloorBeam;

                case "SHEETING":
                    return BeamType.Sheeting;

                // From garviNix
                case "Rafter":
                    // Display names as written by ToGarviNixBeamTypeName. Matching is
                    // case-sensitive, so "Stud" here and "STUD" above are separate cases that both
                    // give Stud. The same holds for Header, Sill, Purlin, Sheeting and Beam.
                    return BeamType.Rafter;

                // "Top Plate" gives TopPlate, not SFTopPlate, whose display name is "SF Top
                // Plate". "Panel top plate" gives PanelTopPlate further down.
                case "Top Plate":
                    return BeamType.TopPlate;

                // The display text is "Middle Plate", while the member is MidPlate and the codes
                // are "MIPF" and "_kMidPlate".
                case "Middle Plate":
                    return BeamType.MidPlate;

                case "Ridge":
                    return BeamType.Ridge;

                case "Valley Rafter":
                    return BeamType.ValleyRafter;

                case "Hip Rafter":
                    return BeamType.HipRafter;

                case "Post":
                    return BeamType.Post;

                // "Sloped Rafter" is the display form of SchraegeSparren and matches what
                // ToGarviNixBeamTypeName writes.
                case "Sloped Rafter":
                    return BeamType.SchraegeSparren;

                case "Tie Beam":
                    return BeamType.TieBeam;

                case "Hidden Rafter":
                    return BeamType.HiddenRafter;

                // "Blocking" gives Stellbrett, the same as "STBR" and "_kBlocking". "SF Blocking"
                // and "Blocking_Panel" give SFBlocking and EWPBlocking_Panel.
                case "Blocking":
                    return BeamType.Stellbrett;

                case "Brace":
                    return BeamType.Brace;

                case "Beam":
                    return BeamType.Beam;

                // "Dormer plate" gives ValleyBoard, the same member as "KEBO". The lower-case
                // "plate" must match exactly.
                case "Dormer plate":
                    return BeamType.ValleyBoard;

                // "Dummy Beam", "Spline" and "Element Module" read back as DummyBeam, Spline and
                // ElementModule. Their short codes "DUMMY", "SPLINE" and "ELEMENTMODULE" do not.
                case "Dummy Beam":
                    return BeamType.DummyBeam;

                case "Spline":
                    return BeamType.Spline;

                case "Element Module":
                    return BeamType.ElementModule;

                // OpeningWrap has no short code, so ToDxaBeamTypeName writes it as
                // "_kOpeningWrap". This display name and that script name are the two texts that
                // give it here.
                case "Opening Wrap":
                    return BeamType.OpeningWrap;

                case "Header":
                    return BeamType.Header;

                // "Panel" gives Panel, while "PANEL", which ToDxaBeamTypeName writes, gives None.
                case "Panel":
                    return BeamType.Panel;

                case "Sheeting":
                    return BeamType.Sheeting;

                // "Trimmer Stud" with a capital S gives Jack, while "Trimmer stud" further down
                // gives PanelTrimmerStud. Only the letter case tells them apart, so neither text
                // may be normalised.
                case "Trimmer Stud":
                    return BeamType.Jack;

                case "King Post":
                    return BeamType.KingPost;

                case "Cripple Stud":
                    return BeamType.Cripple;

                // The SF display names keep spaces and give the same members as the upper-case
                // codes "SFTOPPLATE", "SFBOTTOMPLATE" and "SFBLOCKING".
                case "SF Top Plate":
                    return BeamType.SFTopPlate;

                case "SF Bottom Plate":
                    return BeamType.SFBottomPlate;

                case "SF Blocking":
                    return BeamType.SFBlocking;

                case "Stud":
                    return BeamType.Stud;

                case "Sill":
                    return BeamType.Sill;

                case "Purlin":
                    return BeamType.Purlin;

                case "King Stud":
                    return BeamType.KingStud;

                // From "Log" onward most members have no short code. ToDxaBeamTypeName writes
                // their "_k" script name, so they are read either by this display-name list or
                // through the default fallback.
                case "Log":
                    return BeamType.Log;

                // "Roof Lath" gives Lath, and "Eave Lath" further down gives EaveLath. A bare
                // "Lath" matches neither and gives None.
                case "Roof Lath":
                    return BeamType.Lath;

                // The Panel members are named with plain-language texts, most of which drop the
                // Panel prefix. For example "Lateral let in" gives PanelLateralPlate and "Embedded
                // lumber" gives PanelEmbeddedLumber.
                case "Panel top plate":
                    return BeamType.PanelTopPlate;

                case "Lateral let in":
                    return BeamType.PanelLateralPlate;

                // "Bottom plate" gives PanelBottomPlate. It is neither SFBottomPlate ("SF Bottom
                // Plate") nor SFVeryBottomPlate ("VeryBottomPlate").
                case "Bottom plate":
                    return BeamType.PanelBottomPlate;

                case "Cap strip":
                    return BeamType.PanelCapStrip;

                // The lower-case "stud" is what separates this from the "Trimmer Stud" case that
                // gives Jack.
                case "Trimmer stud":
                    return BeamType.PanelTrimmerStud;

                case "Filler let in":
                    return BeamType.PanelFillerLetIn;

                // "Panel king stud" and "Panel cripple stud" keep the Panel prefix, unlike most
                // others in this group, and differ from "King Stud" and "Cripple Stud" above.
                case "Panel king stud":
                    return BeamType.PanelKingStud;

                case "Panel cripple stud":
                    return BeamType.PanelCrippleStud;

                case "Embedded lumber":
                    return BeamType.PanelEmbeddedLumber;

                case "Pressure treated plate":
                    return BeamType.PanelPressureTreatedPlate;

                // The perimeter cases differ only in their first word: "Perimeter lumber" alone
                // gives PanelPerimeter, and each prefixed text gives its own member.
                case "Ridge perimeter lumber":
                    return BeamType.PanelRidgePerimeter;

                case "Eave perimeter lumber":
                    return BeamType.PanelEavePerimeter;

                case "Perimeter lumber":
                    return BeamType.PanelPerimeter;

                case "Panel spline lumber":
                    return BeamType.PanelSplineLumber;

                case "Hip perimeter lumber":
                    return BeamType.PanelHipPerimeter;

                case "Valley perimeter lumber":
                    return BeamType.PanelValleyPerimeter;

                // "Floor Beam" and the code "FLOORBEAM" both give FloorBeam.
                case "Floor Beam":
                    return BeamType.FloorBeam;

                case "Diagonal stud":
                    return BeamType.DiagonalStud;

                // "Any type" and "Type not set" give the members AnyType and TypeNotSet, which are
                // distinct from None. None comes only from "None" or an unmatched name.
                case "Any type":
                    return BeamType.AnyType;

                case "Type not set":
                    return BeamType.TypeNotSet;

                // "Left stud" and "Right stud" give SFStudLeft and SFStudRight, whose script names
                // are "_kSFStudLeft" and "_kSFStudRight".
                case "Left stud":
                    return BeamType.SFStudLeft;

                case "Right stud":
                    return BeamType.SFStudRight;

                // The angled top plates keep the full words "Left" and "Right" in their display
                // names, while the members end in TPLeft and TPRight.
                case "Angled Top Plate Left":
                    return BeamType.SFAngledTPLeft;

                case "Angled Top Plate Right":
                    return BeamType.SFAngledTPRight;

                // "Supporting beam" gives SFSupportingBeam, and "Supporting cross beam" further
                // down gives SupportingCrossBeam, a different member.
                case "Supporting beam":
                    return BeamType.SFSupportingBeam;

                case "Transom":
                    return BeamType.SFTransom;

                // The display names for the opening jacks are written out in words. The
                // script-name fallback also accepts a second spelling of the over-opening name.
                case "Jack over opening":
                    return BeamType.SFJackOverOpening;

                case "Jack under opening":
                    return BeamType.SFJackUnderOpening;

                case "Packer":
                    return BeamType.SFPacker;

                // "Beam around Vent" gives SFVent. The display text shares no word with the member
                // name apart from Vent.
                case "Beam around Vent":
                    return BeamType.SFVent;

                // The Dak edge and joist names keep "Dak" as their first word and give the same
                // members as the "_kDak" script names.
                case "Dak Back Edge":
                    return BeamType.DakBackEdge;

                case "Dak Front Edge":
                    return BeamType.DakFrontEdge;

                case "Dak Left Edge":
                    return BeamType.DakLeftEdge;

                case "Dak Right Edge":
                    return BeamType.DakRightEdge;

                case "Dak Center Joist":
                    return BeamType.DakCenterJoist;

                // These roof members have no short code, so their display name or their "_k"
                // script name is what reads them back.
                case "Extra rafter":
                    return BeamType.ExtraRafter;

                case "Cantilever block":
                    return BeamType.CantileverBlock;

                case "Supporting cross beam":
                    return BeamType.SupportingCrossBeam;

                case "Extra block":
                    return BeamType.ExtraBlock;

                case "Valley lay board":
                    return BeamType.ValleyLayBoard;

                case "Eave Lath":
                    return BeamType.EaveLath;

                // "Roof Post", "Through Post" and "Normal Post" are separate members from Post,
                // which "Post" and "STUTZ" give.
                case "Roof Post":
                    return BeamType.RoofPost;

                case "Through Post":
                    return BeamType.ThroughPost;

                case "Normal Post":
                    return BeamType.NormalPost;

                case "Basement Beam":
                    return BeamType.BasementBeam;

                case "Diagonal Basement Beam":
                    return BeamType.DiagonalBasementBeam;

                case "Pillow Beam":
                    return BeamType.PillowBeam;

                case "Rising Beam":
                    return BeamType.RisingBeam;

                case "Pediment Rafter":
                    return BeamType.PedimentRafter;

                case "Pediment Gable":
                    return BeamType.PedimentGable;

                case "Roof Support":
                    return BeamType.RoofSupport;

                case "Locating Plate":
                    return BeamType.LocatingPlate;

                // "Sole Plate" gives SFSolePlate, although the SF prefix is not in the display
                // text.
                case "Sole Plate":
                    return BeamType.SFSolePlate;

                // Decking, joist and stair members map one to one onto their member names.
                case "Decking":
                    return BeamType.Decking;

                case "Joist":
                    return BeamType.Joist;

                case "Ledger":
                    return BeamType.Ledger;

                case "Rim Joist":
                    return BeamType.RimJoist;

                case "Rim Beam":
                    return BeamType.RimBeam;

                case "Stringer":
                    return BeamType.Stringer;

                case "Tread":
                    return BeamType.Tread;

                case "Riser":
                    return BeamType.Riser;

                // From here the display names are written without spaces and equal the member name
                // minus its SF prefix, for example "TopHeaderSill" for SFTopHeaderSill.
                case "TopHeaderSill":
                    return BeamType.SFTopHeaderSill;
                    
                case "BottomHeaderSill":
                    return BeamType.SFBottomHeaderSill;

                case "TopShim":
                    return BeamType.SFTopShim;

                case "BottomShim":
                    return BeamType.SFBottomShim;

                case "LeftShim":
                    return BeamType.SFLeftShim;

                case "RightShim":
                    return BeamType.SFRightShim;

                case "VeryTopPlate":
                    return BeamType.SFVeryTopPlate;

                case "VeryTopSlopedPlate":
                    return BeamType.SFVeryTopSlopedPlate;

                case "VeryBottomPlate":
                    return BeamType.SFVeryBottomPlate;

                // "BottomSlopedPlate" and "VeryBottomSlopedPlate" are separate members. No plain
                // "BottomPlate" text exists in this group, so that text gives None.
                case "BottomSlopedPlate":
                    return BeamType.SFBottomSlopedPlate;

                case "VeryBottomSlopedPlate":
                    return BeamType.SFVeryBottomSlopedPlate;
                
                case "VeryTopDropInPlate":
                    return BeamType.SFVeryTopDropInPlate;

                case "Subheader":
                    return BeamType.SFSubheader;

                case "Subsill":
                    return BeamType.SFSubsill;

                case "WindowBlocking":
                    return BeamType.SFWindowBlocking;

                // The truss names keep their underscores and drop the TR prefix, as in "Top_Chord"
                // for TRTop_Chord. "Top Chord" with a space gives None.
                case "Top_Chord":
                    return BeamType.TRTop_Chord;

                case "Bottom_Chord":
                    return BeamType.TRBottom_Chord;

                case "Web":
                    return BeamType.TRWeb;

                case "Wedge":
                    return BeamType.TRWedge;

                case "Slider":
                    return BeamType.TRSlider;

                case "Cosmetic":
                    return BeamType.TRCosmetic;

                case "Strongbacks":
                    return BeamType.TRStrongbacks;

                case "Ribbons":
                    return BeamType.TRRibbons;

                case "Truss_Bracing":
                    return BeamType.TRTruss_Bracing;

                // The EWP names drop that prefix. "Blocking_Panel" therefore gives
                // EWPBlocking_Panel, not Stellbrett or SFBlocking.
                case "Blocking_Panel":
                    return BeamType.EWPBlocking_Panel;

                case "Squash_Block":
                    return BeamType.EWPSquash_Block;

                case "Backer_Block":
                    return BeamType.EWPBacker_Block;

                case "Web_Stiffener":
                    return BeamType.EWPWeb_Stiffener;

                case "Flush_Beam":
                    return BeamType.EWPFlush_Beam;

                case "Dropped_Beam":
                    return BeamType.EWPDropped_Beam;

                case "Accessories":
                    return BeamType.EWPAccessories;

                case "Cantilever_Filler":
                    return BeamType.EWPCantilever_Filler;

                case "Filler_Block":
                    return BeamType.EWPFiller_Block;

                case "Batten":
                    return BeamType.Batten;

                default:
#pragma warning disable 612
                    // Any name not matched above, including null and empty text, is looked up as a
                    // "_k" script name. ToTslBeamType returns None when that also fails, so
                    // unknown text never raises an exception here.
                    return ToTslBeamType(name);
#pragma warning restore 612
            }
        }

        /// <summary>
        /// Converts a garviNix beam type into a DXA beam type name.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string ToDxaBeamTypeName(BeamType type)
        {
            // Writes the short code for the types that have one and otherwise hands the type to
            // the "_k" script-name writer. None has no case here, so the fallback turns it into an
            // empty string, which ToGarviNixBeamType reads back as None.
            switch (type)
            {
                case BeamType.Rafter:
                    return "SPAR";

                case BeamType.TopPlate:
                    return "FUPF";

                // MidPlate is written as "MIPF". The alias "PFET" is never produced.
                case BeamType.MidPlate:
                    return "MIPF";

                case BeamType.Ridge:
                    return "PFIRST";

                case BeamType.ValleyRafter:
                    return "KEHL";

                case BeamType.HipRafter:
                    return "GRAT";

                case BeamType.Post:
                    return "STUTZ";

                // SchraegeSparren is written as "SCSP", the code the reader maps back to it.
                case BeamType.SchraegeSparren:
                    return "SCSP";

                case BeamType.TieBeam:
                    return "ZANG";

                case BeamType.HiddenRafter:
                    return "BLSP";

                // Stellbrett is written as "STBR". SFBlocking has its own code further down.
                case BeamType.Stellbrett:
                    return "STBR";

                // Brace is written as "STREB". The reader's aliases "STREBBE" and "KOPF" are never
                // produced.
                case BeamType.Brace:
                    return "STREB";

                // Beam is written as "BALK", not "BEAM", although the reader accepts both.
                case BeamType.Beam:
                    return "BALK";

                // "DUMMY", "SPLINE", "PANEL" and "ELEMENTMODULE" are produced here but have no
                // case in ToGarviNixBeamType. They survive a round trip only as the default
                // fallback to the script-name lookup, which does not know them either, so reading
                // them back gives None.
                case BeamType.DummyBeam:
                    return "DUMMY";

                case BeamType.Spline:
                    return "SPLINE";

                case BeamType.Panel:
                    return "PANEL";

                // ValleyBoard is written as "KEBO" and reads back unchanged.
                case BeamType.ValleyBoard:
                    return "KEBO";

                case BeamType.Header:
                    return "HEADER";

                // Jack is written as "JACK". PanelTrimmerStud is not listed, so it goes out as its
                // script name.
                case BeamType.Jack:
                    return "JACK";

                case BeamType.KingPost:
                    return "KINGPOST";

                case BeamType.Cripple:
                    return "CRIPPLE";

                // Only these three SF members have short codes. Every other SF member is written
                // by the fallback as its "_k" name.
                case BeamType.SFTopPlate:
                    return "SFTOPPLATE";

                case BeamType.SFBottomPlate:
                    return "SFBOTTOMPLATE";

                case BeamType.SFBlocking:
                    return "SFBLOCKING";

                case BeamType.Stud:
                    return "STUD";

                case BeamType.Sill:
                    return "SILL";

                case BeamType.Purlin:
                    return "PURLIN";

                case BeamType.KingStud:
                    return "KINGSTUD";

                case BeamType.ElementModule:
                    return "ELEMENTMODULE";

                // Every other type, such as Log, Sheeting or SFTransom, is written as its "_k"
                // script name, for example "_kSFTransom". None and undefined values give an empty
                // string.
                default:
#pragma warning disable 612
                    return ToTslBeamTypeName(type);
#pragma warning restore 612
            }
        }
        #region Obsolete: TSL Beam Type Conversion
        /// <summary>
        /// Converts a TSL beam type into a garviNix beam type.
        /// </summary>
        /// <param name="tslName"></param>
        /// <returns></returns>
        [Obsolete("Use ToGarviNixBeamType instead.")]
        public static BeamType ToTslBeamType(string tslName)
        {
            // Accepts the "_k" names that ToTslBeamTypeName writes, plus one extra spelling, with
            // exact, case-sensitive matching. Most names are "_k" followed by the member name,
            // with the exceptions noted at their cases. This method is also the fallback behind
            // ToGarviNixBeamType, so a name added only here is still read there.
            switch (tslName)
            {
                case "_kRafter":
                    return BeamType.Rafter;

                case "_kTopPlate":
                    return BeamType.TopPlate;

                case "_kMidPlate":
                    return BeamType.MidPlate;

                case "_kRidge":
                    return BeamType.Ridge;

                case "_kValleyRafter":
                    return BeamType.ValleyRafter;

                case "_kHipRafter":
                    return BeamType.HipRafter;

                case "_kPost":
                    return BeamType.Post;

                // "_kSlopedRafter" gives SchraegeSparren, so this script name does not follow the
                // member name.
                case "_kSlopedRafter":
                    return BeamType.SchraegeSparren;

                case "_kTieBeam":
                    return BeamType.TieBeam;

                case "_kHiddenRafter":
                    return BeamType.HiddenRafter;

                // "_kBlocking" gives Stellbrett. SFBlocking is "_kSFBlocking" and
                // EWPBlocking_Panel is "_kEWPBlocking_Panel".
                case "_kBlocking":
                    return BeamType.Stellbrett;

                case "_kBrace":
                    return BeamType.Brace;

                case "_kBeam":
                    return BeamType.Beam;

                case "_kDummyBeam":
                    return BeamType.DummyBeam;

                case "_kSpline":
                    return BeamType.Spline;

                case "_kPanel":
                    return BeamType.Panel;

                case "_kValleyBoard":
                    return BeamType.ValleyBoard;

                case "_kHeader":
                    return BeamType.Header;

                case "_kOpeningWrap":
                    return BeamType.OpeningWrap;

                case "_kSheeting":
                    return BeamType.Sheeting;

                // "_kTrimmerStud" gives Jack, while "_kPanelTrimmerStud" gives PanelTrimmerStud.
                case "_kTrimmerStud":
                    return BeamType.Jack;

                case "_kKingPost":
                    return BeamType.KingPost;

                // "_kCrippleStud" gives Cripple, the member that the short code "CRIPPLE" also
                // gives.
                case "_kCrippleStud":
                    return BeamType.Cripple;

                case "_kSFTopPlate":
                    return BeamType.SFTopPlate;

                case "_kSFBottomPlate":
                    return BeamType.SFBottomPlate;

                case "_kSFBlocking":
                    return BeamType.SFBlocking;

                case "_kStud":
                    return BeamType.Stud;

                case "_kSill":
                    return BeamType.Sill;

                case "_kPurlin":
                    return BeamType.Purlin;

                case "_kKingStud":
                    return BeamType.KingStud;

                case "_kElementModule":
                    return BeamType.ElementModule;

                case "_kLog":
                    return BeamType.Log;

                case "_kLath":
                    return BeamType.Lath;

                case "_kPanelTopPlate":
                    return BeamType.PanelTopPlate;

                case "_kPanelLateralPlate":
                    return BeamType.PanelLateralPlate;

                case "_kPanelBottomPlate":
                    return BeamType.PanelBottomPlate;

                case "_kPanelCapStrip":
                    return BeamType.PanelCapStrip;

                case "_kPanelTrimmerStud":
                    return BeamType.PanelTrimmerStud;

                case "_kPanelFillerLetIn":
                    return BeamType.PanelFillerLetIn;

                case "_kPanelKingStud":
                    return BeamType.PanelKingStud;

                case "_kPanelCrippleStud":
                    return BeamType.PanelCrippleStud;

                case "_kPanelEmbeddedLumber":
                    return BeamType.PanelEmbeddedLumber;

                case "_kPanelPressureTreatedPlate":
                    return BeamType.PanelPressureTreatedPlate;

                case "_kPanelRidgePerimeter":
                    return BeamType.PanelRidgePerimeter;

                case "_kPanelEavePerimeter":
                    return BeamType.PanelEavePerimeter;

                case "_kPanelPerimeter":
                    return BeamType.PanelPerimeter;

                case "_kPanelSplineLumber":
                    return BeamType.PanelSplineLumber;

                case "_kPanelHipPerimeter":
                    return BeamType.PanelHipPerimeter;

                case "_kPanelValleyPerimeter":
                    return BeamType.PanelValleyPerimeter;

                case "_kFloorBeam":
                    return BeamType.FloorBeam;

                case "_kDiagonalStud":
                    return BeamType.DiagonalStud;

                case "_kAnyType":
                    return BeamType.AnyType;

                // "_kTypeNotSet" gives the member TypeNotSet, not None. No "_kNone" name exists,
                // because None is written as an empty string.
                case "_kTypeNotSet":
                    return BeamType.TypeNotSet;

                case "_kSFStudLeft":
                    return BeamType.SFStudLeft;

                case "_kSFStudRight":
                    return BeamType.SFStudRight;

                case "_kSFAngledTPLeft":
                    return BeamType.SFAngledTPLeft;

                case "_kSFAngledTPRight":
                    return BeamType.SFAngledTPRight;

                case "_kSFSupportingBeam":
                    return BeamType.SFSupportingBeam;

                case "_kSFTransom":
                    return BeamType.SFTransom;

                // Two spellings are read as SFJackOverOpening. ToTslBeamTypeName writes only
                // "_kSFJackOverOpening", so the one-letter-shorter form is accepted on input only.
                case "_kSFJackOverOpening":
                    return BeamType.SFJackOverOpening;

                case "_kSFJackOverOpenig":
                    return BeamType.SFJackOverOpening;

                case "_kSFJackUnderOpening":
                    return BeamType.SFJackUnderOpening;

                case "_kSFPacker":
                    return BeamType.SFPacker;

                case "_kSFVent":
                    return BeamType.SFVent;

                case "_kDakBackEdge":
                    return BeamType.DakBackEdge;

                case "_kDakFrontEdge":
                    return BeamType.DakFrontEdge;

                case "_kDakLeftEdge":
                    return BeamType.DakLeftEdge;

                case "_kDakRightEdge":
                    return BeamType.DakRightEdge;

                case "_kDakCenterJoist":
                    return BeamType.DakCenterJoist;

                case "_kExtraRafter":
                    return BeamType.ExtraRafter;

                case "_kCantileverBlock":
                    return BeamType.CantileverBlock;

                case "_kSupportingCrossBeam":
                    return BeamType.SupportingCrossBeam;

                case "_kExtraBlock":
                    return BeamType.ExtraBlock;

                case "_kValleyLayBoard":
                    return BeamType.ValleyLayBoard;

                case "_kEaveLath":
                    return BeamType.EaveLath;

                case "_kRoofPost":
                    return BeamType.RoofPost;

                case "_kThroughPost":
                    return BeamType.ThroughPost;

                case "_kNormalPost":
                    return BeamType.NormalPost;

                case "_kBasementBeam":
                    return BeamType.BasementBeam;

                case "_kDiagonalBasementBeam":
                    return BeamType.DiagonalBasementBeam;

                case "_kPillowBeam":
                    return BeamType.PillowBeam;

                case "_kRisingBeam":
                    return BeamType.RisingBeam;

                case "_kPedimentRafter":
                    return BeamType.PedimentRafter;

                case "_kPedimentGable":
                    return BeamType.PedimentGable;

                case "_kRoofSupport":
                    return BeamType.RoofSupport;

                case "_kLocatingPlate":
                    return BeamType.LocatingPlate;

                case "_kSFSolePlate":
                    return BeamType.SFSolePlate;

                case "_kDecking":
                    return BeamType.Decking;

                case "_kJoist":
                    return BeamType.Joist;

                case "_kLedger":
                    return BeamType.Ledger;

                case "_kRimJoist":
                    return BeamType.RimJoist;

                case "_kRimBeam":
                    return BeamType.RimBeam;

                case "_kStringer":
                    return BeamType.Stringer;

                case "_kTread":
                    return BeamType.Tread;

                case "_kRiser":
                    return BeamType.Riser;

                case "_kSFTopHeaderSill":
                    return BeamType.SFTopHeaderSill;

                case "_kSFBottomHeaderSill":
                    return BeamType.SFBottomHeaderSill;

                case "_kSFTopShim":
                    return BeamType.SFTopShim;

                case "_kSFBottomShim":
                    return BeamType.SFBottomShim;

                case "_kSFLeftShim":
                    return BeamType.SFLeftShim;

                case "_kSFRightShim":
                    return BeamType.SFRightShim;

                case "_kSFVeryTopPlate":
                    return BeamType.SFVeryTopPlate;

                case "_kSFVeryTopSlopedPlate":
                    return BeamType.SFVeryTopSlopedPlate;

                case "_kSFVeryBottomPlate":
                    return BeamType.SFVeryBottomPlate;

                case "_kSFBottomSlopedPlate":
                    return BeamType.SFBottomSlopedPlate;

                case "_kSFVeryBottomSlopedPlate":
                    return BeamType.SFVeryBottomSlopedPlate;

                case "_kSFVeryTopDropInPlate":
                    return BeamType.SFVeryTopDropInPlate;

                case "_kSFSubheader":
                    return BeamType.SFSubheader;

                case "_kSFSubsill":
                    return BeamType.SFSubsill;

                case "_kSFWindowBlocking":
                    return BeamType.SFWindowBlocking;

                // The truss and EWP script names keep their group prefix after "_k", as in
                // "_kTRWeb", while their display names drop it.
                case "_kTRTop_Chord":
                    return BeamType.TRTop_Chord;

                case "_kTRBottom_Chord":
                    return BeamType.TRBottom_Chord;

                case "_kTRWeb":
                    return BeamType.TRWeb;

                case "_kTRWedge":
                    return BeamType.TRWedge;

                case "_kTRSlider":
                    return BeamType.TRSlider;

                case "_kTRCosmetic":
                    return BeamType.TRCosmetic;

                case "_kTRStrongbacks":
                    return BeamType.TRStrongbacks;

                case "_kTRRibbons":
                    return BeamType.TRRibbons;

                case "_kTRTruss_Bracing":
                    return BeamType.TRTruss_Bracing;

                case "_kEWPBlocking_Panel":
                    return BeamType.EWPBlocking_Panel;

                case "_kEWPSquash_Block":
                    return BeamType.EWPSquash_Block;

                case "_kEWPBacker_Block":
                    return BeamType.EWPBacker_Block;

                case "_kEWPWeb_Stiffener":
                    return BeamType.EWPWeb_Stiffener;

                case "_kEWPFlush_Beam":
                    return BeamType.EWPFlush_Beam;

                case "_kEWPDropped_Beam":
                    return BeamType.EWPDropped_Beam;

                case "_kEWPAccessories":
                    return BeamType.EWPAccessories;

                case "_kEWPCantilever_Filler":
                    return BeamType.EWPCantilever_Filler;

                case "_kEWPFiller_Block":
                    return BeamType.EWPFiller_Block;

                case "_kBatten":
                    return BeamType.Batten;

                // NonLoadBearing is reachable only by its script name. ToGarviNixBeamType has no
                // display-name case for "Non Load Bearing", although ToGarviNixBeamTypeName
                // produces that text.
                case "_kNonLoadBearing":
                    return BeamType.NonLoadBearing;
                    
                // Null, empty text and any other unknown name give None, and no exception is
                // raised.
                default:
                    return BeamType.None;
            }
        }

        /// <summary>
        /// Converts a garviNix beam type into a TSL beam type name.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        [Obsolete("Use ToDxaBeamTypeName instead.")]
        public static string ToTslBeamTypeName(BeamType type)
        {
            // Mirrors ToTslBeamType: each listed member gets the name that method maps back to it,
            // so these types round-trip. None is not listed, so None and undefined values fall to
            // the default.
            switch (type)
            {
                case BeamType.Rafter:
                    return "_kRafter";

                case BeamType.TopPlate:
                    return "_kTopPlate";

                case BeamType.MidPlate:
                    return "_kMidPlate";

                case BeamType.Ridge:
                    return "_kRidge";

                case BeamType.ValleyRafter:
                    return "_kValleyRafter";

                case BeamType.HipRafter:
                    return "_kHipRafter";

                case BeamType.Post:
                    return "_kPost";

                // SchraegeSparren is written as "_kSlopedRafter", matching the reader's case for
                // it.
                case BeamType.SchraegeSparren:
                    return "_kSlopedRafter";

                case BeamType.TieBeam:
                    return "_kTieBeam";

                case BeamType.HiddenRafter:
                    return "_kHiddenRafter";

                // Stellbrett is written as "_kBlocking", matching the reader's case.
                case BeamType.Stellbrett:
                    return "_kBlocking";

                case BeamType.Brace:
                    return "_kBrace";

                case BeamType.Beam:
                    return "_kBeam";

                case BeamType.DummyBeam:
                    return "_kDummyBeam";

                case BeamType.Spline:
                    return "_kSpline";

                case BeamType.Panel:
                    return "_kPanel";

                case BeamType.ValleyBoard:
                    return "_kValleyBoard";

                case BeamType.Header:
                    return "_kHeader";

                case BeamType.OpeningWrap:
                    return "_kOpeningWrap";

                case BeamType.Sheeting:
                    return "_kSheeting";

                // Jack is written as "_kTrimmerStud", and Cripple below as "_kCrippleStud".
                case BeamType.Jack:
                    return "_kTrimmerStud";

                case BeamType.KingPost:
                    return "_kKingPost";

                case BeamType.Cripple:
                    return "_kCrippleStud";

                case BeamType.SFTopPlate:
                    return "_kSFTopPlate";

                case BeamType.SFBottomPlate:
                    return "_kSFBottomPlate";

                case BeamType.SFBlocking:
                    return "_kSFBlocking";

                case BeamType.Stud:
                    return "_kStud";

                case BeamType.Sill:
                    return "_kSill";

                case BeamType.Purlin:
                    return "_kPurlin";

                case BeamType.KingStud:
                    return "_kKingStud";

                case BeamType.ElementModule:
                    return "_kElementModule";

                case BeamType.Log:
                    return "_kLog";

                case BeamType.Lath:
                    return "_kLath";

                case BeamType.PanelTopPlate:
                    return "_kPanelTopPlate";

                case BeamType.PanelLateralPlate:
                    return "_kPanelLateralPlate";

                case BeamType.PanelBottomPlate:
                    return "_kPanelBottomPlate";

                case BeamType.PanelCapStrip:
                    return "_kPanelCapStrip";

                case BeamType.PanelTrimmerStud:
                    return "_kPanelTrimmerStud";

                case BeamType.PanelFillerLetIn:
                    return "_kPanelFillerLetIn";

                case BeamType.PanelKingStud:
                    return "_kPanelKingStud";

                case BeamType.PanelCrippleStud:
                    return "_kPanelCrippleStud";

                case BeamType.PanelEmbeddedLumber:
                    return "_kPanelEmbeddedLumber";

                case BeamType.PanelPressureTreatedPlate:
                    return "_kPanelPressureTreatedPlate";

                case BeamType.PanelRidgePerimeter:
                    return "_kPanelRidgePerimeter";

                case BeamType.PanelEavePerimeter:
                    return "_kPanelEavePerimeter";

                case BeamType.PanelPerimeter:
                    return "_kPanelPerimeter";

                case BeamType.PanelSplineLumber:
                    return "_kPanelSplineLumber";

                case BeamType.PanelHipPerimeter:
                    return "_kPanelHipPerimeter";

                case BeamType.PanelValleyPerimeter:
                    return "_kPanelValleyPerimeter";

                case BeamType.FloorBeam:
                    return "_kFloorBeam";

                case BeamType.DiagonalStud:
                    return "_kDiagonalStud";

                case BeamType.AnyType:
                    return "_kAnyType";

                case BeamType.TypeNotSet:
                    return "_kTypeNotSet";

                case BeamType.SFStudLeft:
                    return "_kSFStudLeft";

                case BeamType.SFStudRight:
                    return "_kSFStudRight";

                case BeamType.SFAngledTPLeft:
                    return "_kSFAngledTPLeft";

                case BeamType.SFAngledTPRight:
                    return "_kSFAngledTPRight";

                case BeamType.SFSupportingBeam:
                    return "_kSFSupportingBeam";

                case BeamType.SFTransom:
                    return "_kSFTransom";

                // Only this spelling is written for SFJackOverOpening.
                case BeamType.SFJackOverOpening:
                    return "_kSFJackOverOpening";

                case BeamType.SFJackUnderOpening:
                    return "_kSFJackUnderOpening";

                case BeamType.SFPacker:
                    return "_kSFPacker";

                case BeamType.SFVent:
                    return "_kSFVent";

                case BeamType.DakBackEdge:
                    return "_kDakBackEdge";

                case BeamType.DakFrontEdge:
                    return "_kDakFrontEdge";

                case BeamType.DakLeftEdge:
                    return "_kDakLeftEdge";

                case BeamType.DakRightEdge:
                    return "_kDakRightEdge";

                case BeamType.DakCenterJoist:
                    return "_kDakCenterJoist";

                case BeamType.ExtraRafter:
                    return "_kExtraRafter";

                case BeamType.CantileverBlock:
                    return "_kCantileverBlock";

                case BeamType.SupportingCrossBeam:
                    return "_kSupportingCrossBeam";

                case BeamType.ExtraBlock:
                    return "_kExtraBlock";

                case BeamType.ValleyLayBoard:
                    return "_kValleyLayBoard";

                case BeamType.EaveLath:
                    return "_kEaveLath";

                case BeamType.RoofPost:
                    return "_kRoofPost";

                case BeamType.ThroughPost:
                    return "_kThroughPost";

                case BeamType.NormalPost:
                    return "_kNormalPost";

                case BeamType.BasementBeam:
                    return "_kBasementBeam";

                case BeamType.DiagonalBasementBeam:
                    return "_kDiagonalBasementBeam";

                case BeamType.PillowBeam:
                    return "_kPillowBeam";

                case BeamType.RisingBeam:
                    return "_kRisingBeam";

                case BeamType.PedimentRafter:
                    return "_kPedimentRafter";

                case BeamType.PedimentGable:
                    return "_kPedimentGable";

                case BeamType.RoofSupport:
                    return "_kRoofSupport";

                case BeamType.LocatingPlate:
                    return "_kLocatingPlate";

                case BeamType.SFSolePlate:
                    return "_kSFSolePlate";

                case BeamType.Decking:
                    return "_kDecking";

                case BeamType.Joist:
                    return "_kJoist";

                case BeamType.Ledger:
                    return "_kLedger";

                case BeamType.RimJoist:
                    return "_kRimJoist";

                case BeamType.RimBeam:
                    return "_kRimBeam";

                case BeamType.Stringer:
                    return "_kStringer";

                case BeamType.Tread:
                    return "_kTread";

                case BeamType.Riser:
                    return "_kRiser";

                case BeamType.SFTopHeaderSill:
                    return "_kSFTopHeaderSill";

                case BeamType.SFBottomHeaderSill:
                    return "_kSFBottomHeaderSill";

                case BeamType.SFTopShim:
                    return "_kSFTopShim";

                case BeamType.SFBottomShim:
                    return "_kSFBottomShim";

                case BeamType.SFLeftShim:
                    return "_kSFLeftShim";

                case BeamType.SFRightShim:
                    return "_kSFRightShim";

                case BeamType.SFVeryTopPlate:
                    return "_kSFVeryTopPlate";

                case BeamType.SFVeryTopSlopedPlate:
                    return "_kSFVeryTopSlopedPlate";

                case BeamType.SFVeryBottomPlate:
                    return "_kSFVeryBottomPlate";

                case BeamType.SFBottomSlopedPlate:
                    return "_kSFBottomSlopedPlate";

                case BeamType.SFVeryBottomSlopedPlate:
                    return "_kSFVeryBottomSlopedPlate";
                
                case BeamType.SFVeryTopDropInPlate:
                    return "_kSFVeryTopDropInPlate";

                case BeamType.SFSubheader:
                    return "_kSFSubheader";

                case BeamType.SFSubsill:
                    return "_kSFSubsill";

                case BeamType.SFWindowBlocking:
                    return "_kSFWindowBlocking";

                case BeamType.TRTop_Chord:
                    return "_kTRTop_Chord";

                case BeamType.TRBottom_Chord:
                    return "_kTRBottom_Chord";

                case BeamType.TRWeb:
                    return "_kTRWeb";

                case BeamType.TRWedge:
                    return "_kTRWedge";

                case BeamType.TRSlider:
                    return "_kTRSlider";

                case BeamType.TRCosmetic:
                    return "_kTRCosmetic";

                case BeamType.TRStrongbacks:
                    return "_kTRStrongbacks";

                case BeamType.TRRibbons:
                    return "_kTRRibbons";

                case BeamType.TRTruss_Bracing:
                    return "_kTRTruss_Bracing";

                case BeamType.EWPBlocking_Panel:
                    return "_kEWPBlocking_Panel";

                case BeamType.EWPSquash_Block:
                    return "_kEWPSquash_Block";

                case BeamType.EWPBacker_Block:
                    return "_kEWPBacker_Block";

                case BeamType.EWPWeb_Stiffener:
                    return "_kEWPWeb_Stiffener";

                case BeamType.EWPFlush_Beam:
                    return "_kEWPFlush_Beam";

                case BeamType.EWPDropped_Beam:
                    return "_kEWPDropped_Beam";

                case BeamType.EWPAccessories:
                    return "_kEWPAccessories";

                case BeamType.EWPCantilever_Filler:
                    return "_kEWPCantilever_Filler";

                case BeamType.EWPFiller_Block:
                    return "_kEWPFiller_Block";

                case BeamType.Batten:
                    return "_kBatten";

                case BeamType.NonLoadBearing:
                    return "_kNonLoadBearing";
                    
                // None and undefined values give an empty string. ToTslBeamType maps that back to
                // None, and ToDxaBeamTypeName passes it on unchanged.
                default:
                    return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Converts a MTZ beam type id into a garviNix beam type.
        /// </summary>
        /// <param name="hsbId"></param>
        /// <returns></returns>
        public static BeamType ToGarviNixBeamType(int hsbId)
        {
            // Overload of the string version, chosen by argument type, that maps numeric ids onto
            // beam types. Many ids share a type, so the id cannot be recovered from the result.
            // The cases are not in numeric order, which does not affect the lookup, and an id
            // listed twice would not compile.
            switch (hsbId)
            {
                // Ids 3, 4 and 5 give the left angled top plate, the top plate and the right
                // angled top plate.
                case 4:
                    return BeamType.SFTopPlate;

                case 3:
                    return BeamType.SFAngledTPLeft;

                case 5:
                    return BeamType.SFAngledTPRight;

                // Both 31 and 32 give SFBottomPlate.
                case 32:
                    return BeamType.SFBottomPlate;

                case 31:
                    return BeamType.SFBottomPlate;

                // 70, 71, 77 and 78 all give Header.
                case 78:
                    return BeamType.Header;

                case 77:
                    return BeamType.Header;

                case 70:
                    return BeamType.Header;

                case 71:
                    return BeamType.Header;

                case 94:
                    return BeamType.Sill;

                // 25, 26, 30, 114, 131 and 133 all give plain Stud. The left and right studs have
                // their own ids, 18 and 24.
                case 114:
                    return BeamType.Stud;

                case 131:
                    return BeamType.Stud;

                case 133:
                    return BeamType.Stud;

                case 25:
                    return BeamType.Stud;

                case 26:
                    return BeamType.Stud;

                case 30:
                    return BeamType.Stud;

                case 18:
                    return BeamType.SFStudLeft;

                case 24:
                    return BeamType.SFStudRight;

                // Six ids, 75, 76, 81, 82, 87 and 89, give KingStud.
                case 81:
                    return BeamType.KingStud;

                case 82:
                    return BeamType.KingStud;

                case 75:
                    return BeamType.KingStud;

                case 76:
                    return BeamType.KingStud;

                case 87:
                    return BeamType.KingStud;

                case 89:
                    return BeamType.KingStud;

                // 73, 74, 79 and 80 give SFSupportingBeam.
                case 79:
                    return BeamType.SFSupportingBeam;

                case 80:
                    return BeamType.SFSupportingBeam;

                case 73:
                    return BeamType.SFSupportingBeam;

                case 74:
                    return BeamType.SFSupportingBeam;

                // 95, 96 and 99 give SFJackUnderOpening.
                case 95:
                    return BeamType.SFJackUnderOpening;

                case 96:
                    return BeamType.SFJackUnderOpening;

                case 99:
                    return BeamType.SFJackUnderOpening;

                // 83 and 86 give SFTransom, while 84 and 85 below go to SFJackOverOpening.
                case 83:
                    return BeamType.SFTransom;

                case 86:
                    return BeamType.SFTransom;

                // Ten ids give SFJackOverOpening: 66 to 69, 84, 85, 88, 90, 105 and 214.
                case 84:
                    return BeamType.SFJackOverOpening;

                case 85:
                    return BeamType.SFJackOverOpening;

                case 105:
                    return BeamType.SFJackOverOpening;

                case 214:
                    return BeamType.SFJackOverOpening;

                case 68:
                    return BeamType.SFJackOverOpening;

                case 66:
                    return BeamType.SFJackOverOpening;

                case 69:
                    return BeamType.SFJackOverOpening;

                case 67:
                    return BeamType.SFJackOverOpening;

                case 88:
                    return BeamType.SFJackOverOpening;

                case 90:
                    return BeamType.SFJackOverOpening;

                // 12, 412, 413 and 2023 give SFBlocking.
                case 12:
                    return BeamType.SFBlocking;

                case 412:
                    return BeamType.SFBlocking;

                case 413:
                    return BeamType.SFBlocking;

                case 2023:
                    return BeamType.SFBlocking;

                // 10002, 10003 and 139 give SFVent, while 130 and 138 give Post.
                case 10003:
                    return BeamType.SFVent;

                case 10002:
                    return BeamType.SFVent;

                case 139:
                    return BeamType.SFVent;

                case 138:
                    return BeamType.Post;

                case 130:
                    return BeamType.Post;

                case 128:
                    return BeamType.SFPacker;

                // The four Dak edges come from five-digit ids, and the centre joist and the extra
                // parts from four-digit ids.
                case 41147:
                    return BeamType.DakBackEdge;

                case 41143:
                    return BeamType.DakFrontEdge;

                case 41141:
                    return BeamType.DakLeftEdge;

                case 41145:
                    return BeamType.DakRightEdge;

                case 4101:
                    return BeamType.DakCenterJoist;

                case 4112:
                    return BeamType.CantileverBlock;

                case 4106:
                    return BeamType.SupportingCrossBeam;

                case 4109:
                    return BeamType.ExtraBlock;

                case 4104:
                    return BeamType.ExtraRafter;

                case 93:
                    return BeamType.Brace;

                // 150 to 153 give the top, bottom, left and right shims in that order.
                case 150:
                    return BeamType.SFTopShim;

                case 151:
                    return BeamType.SFBottomShim;

                case 152:
                    return BeamType.SFLeftShim;

                case 153:
                    return BeamType.SFRightShim;

                // Zero, negative values and any id not listed give None, and no exception is
                // raised.
                default:
                    return BeamType.None;
            }
        }

        /// <summary>
        /// Display name for each beam type, the reverse of the display-name cases in
        /// ToGarviNixBeamType. Unlike the other reverse methods, None has its own text, "None".
        /// Values outside the list give a descriptive message instead of an empty string.
        /// </summary>
        public static string ToGarviNixBeamTypeName(BeamType type)
        {
            switch (type)
            {
                // "None" is read back as None through ToGarviNixBeamType's explicit case.
                case BeamType.None:
                    return "None";

                case BeamType.Rafter:
                    return "Rafter";

                case BeamType.TopPlate:
                    return "Top Plate";

                case BeamType.MidPlate:
                    return "Middle Plate";

                case BeamType.Ridge:
                    return "Ridge";

                case BeamType.ValleyRafter:
                    return "Valley Rafter";

                case BeamType.HipRafter:
                    return "Hip Rafter";

                case BeamType.Post:
                    return "Post";

                case BeamType.SchraegeSparren:
                    return "Sloped Rafter";

                case BeamType.TieBeam:
                    return "Tie Beam";

                case BeamType.HiddenRafter:
                    return "Hidden Rafter";

                // Stellbrett is shown as "Blocking", which ToGarviNixBeamType maps back to
                // Stellbrett.
                case BeamType.Stellbrett:
                    return "Blocking";

                case BeamType.Brace:
                    return "Brace";

                case BeamType.Beam:
                    return "Beam";

                // ValleyBoard is shown as "Dormer plate", which keeps its lower-case "plate" for
                // the reader.
                case BeamType.ValleyBoard:
                    return "Dormer plate";

                case BeamType.DummyBeam:
                    return "Dummy Beam";

                case BeamType.Spline:
                    return "Spline";

                case BeamType.ElementModule:
                    return "Element Module";

                case BeamType.OpeningWrap:
                    return "Opening Wrap";

                case BeamType.Header:
                    return "Header";

                case BeamType.Panel:
                    return "Panel";

                case BeamType.Sheeting:
                    return "Sheeting";

                // Jack is shown as "Trimmer Stud" with a capital S. PanelTrimmerStud's "Trimmer
                // stud" differs only in letter case.
                case BeamType.Jack:
                    return "Trimmer Stud";

                case BeamType.KingPost:
                    return "King Post";

                case BeamType.Cripple:
                    return "Cripple Stud";

                case BeamType.SFTopPlate:
                    return "SF Top Plate";

                case BeamType.SFBottomPlate:
                    return "SF Bottom Plate";

                case BeamType.SFBlocking:
                    return "SF Blocking";

                case BeamType.Stud:
                    return "Stud";

                case BeamType.Sill:
                    return "Sill";

                case BeamType.Purlin:
                    return "Purlin";

                case BeamType.KingStud:
                    return "King Stud";

                case BeamType.Log:
                    return "Log";

                case BeamType.Lath:
                    return "Roof Lath";

                case BeamType.PanelTopPlate:
                    return "Panel top plate";

                case BeamType.PanelLateralPlate:
                    return "Lateral let in";

                // PanelBottomPlate is shown as "Bottom plate", while SFBottomPlate is "SF Bottom
                // Plate".
                case BeamType.PanelBottomPlate:
                    return "Bottom plate";

                case BeamType.PanelCapStrip:
                    return "Cap strip";

                case BeamType.PanelTrimmerStud:
                    return "Trimmer stud";

                case BeamType.PanelFillerLetIn:
                    return "Filler let in";

                case BeamType.PanelKingStud:
                    return "Panel king stud";

                case BeamType.PanelCrippleStud:
                    return "Panel cripple stud";

                case BeamType.PanelEmbeddedLumber:
                    return "Embedded lumber";

                case BeamType.PanelPressureTreatedPlate:
                    return "Pressure treated plate";

                case BeamType.PanelRidgePerimeter:
                    return "Ridge perimeter lumber";

                case BeamType.PanelEavePerimeter:
                    return "Eave perimeter lumber";

                case BeamType.PanelPerimeter:
                    return "Perimeter lumber";

                case BeamType.PanelSplineLumber:
                    return "Panel spline lumber";

                case BeamType.PanelHipPerimeter:
                    return "Hip perimeter lumber";

                case BeamType.PanelValleyPerimeter:
                    return "Valley perimeter lumber";

                case BeamType.FloorBeam:
                    return "Floor Beam";

                case BeamType.DiagonalStud:
                    return "Diagonal stud";

                case BeamType.AnyType:
                    return "Any type";

                case BeamType.TypeNotSet:
                    return "Type not set";

                case BeamType.SFStudLeft:
                    return "Left stud";

                case BeamType.SFStudRight:
                    return "Right stud";

                case BeamType.SFAngledTPLeft:
                    return "Angled Top Plate Left";

                case BeamType.SFAngledTPRight:
                    return "Angled Top Plate Right";

                case BeamType.SFSupportingBeam:
                    return "Supporting beam";

                case BeamType.SFTransom:
                    return "Transom";

                case BeamType.SFJackOverOpening:
                    return "Jack over opening";

                case BeamType.SFJackUnderOpening:
                    return "Jack under opening";

                case BeamType.SFPacker:
                    return "Packer";

                case BeamType.SFVent:
                    return "Beam around Vent";

                case BeamType.DakBackEdge:
                    return "Dak Back Edge";

                case BeamType.DakFrontEdge:
                    return "Dak Front Edge";

                case BeamType.DakLeftEdge:
                    return "Dak Left Edge";

                case BeamType.DakRightEdge:
                    return "Dak Right Edge";

                case BeamType.DakCenterJoist:
                    return "Dak Center Joist";

                case BeamType.ExtraRafter:
                    return "Extra rafter";

                case BeamType.CantileverBlock:
                    return "Cantilever block";

                case BeamType.SupportingCrossBeam:
                    return "Supporting cross beam";

                case BeamType.ExtraBlock:
                    return "Extra block";

                case BeamType.ValleyLayBoard:
                    return "Valley lay board";

                case BeamType.EaveLath:
                    return "Eave Lath";

                case BeamType.RoofPost:
                    return "Roof Post";

                case BeamType.ThroughPost:
                    return "Through Post";

                case BeamType.NormalPost:
                    return "Normal Post";

                case BeamType.BasementBeam:
                    return "Basement Beam";

                case BeamType.DiagonalBasementBeam:
                    return "Diagonal Basement Beam";

                case BeamType.PillowBeam:
                    return "Pillow Beam";

                case BeamType.RisingBeam:
                    return "Rising Beam";

                case BeamType.PedimentRafter:
                    return "Pediment Rafter";

                case BeamType.PedimentGable:
                    return "Pediment Gable";

                case BeamType.RoofSupport:
                    return "Roof Support";

                case BeamType.LocatingPlate:
                    return "Locating Plate";

                // SFSolePlate is shown without its SF prefix.
                case BeamType.SFSolePlate:
                    return "Sole Plate";

                case BeamType.Decking:
                    return "Decking";

                case BeamType.Joist:
                    return "Joist";

                case BeamType.Ledger:
                    return "Ledger";

                case BeamType.RimJoist:
                    return "Rim Joist";

                case BeamType.RimBeam:
                    return "Rim Beam";

                case BeamType.Stringer:
                    return "Stringer";

                case BeamType.Tread:
                    return "Tread";

                case BeamType.Riser:
                    return "Riser";

                // From here the SF names are written without spaces and without the SF prefix.
                case BeamType.SFTopHeaderSill:
                    return "TopHeaderSill";

                case BeamType.SFBottomHeaderSill:
                    return "BottomHeaderSill";

                case BeamType.SFTopShim:
                    return "TopShim";

                case BeamType.SFBottomShim:
                    return "BottomShim";

                case BeamType.SFLeftShim:
                    return "LeftShim";

                case BeamType.SFRightShim:
                    return "RightShim";

                case BeamType.SFVeryTopPlate:
                    return "VeryTopPlate";

                case BeamType.SFVeryTopSlopedPlate:
                    return "VeryTopSlopedPlate";

                case BeamType.SFVeryBottomPlate:
                    return "VeryBottomPlate";

                case BeamType.SFBottomSlopedPlate:
                    return "BottomSlopedPlate";

                case BeamType.SFVeryBottomSlopedPlate:
                    return "VeryBottomSlopedPlate";
                
                case BeamType.SFVeryTopDropInPlate:
                    return "VeryTopDropInPlate";

                case BeamType.SFSubheader:
                    return "Subheader";

                case BeamType.SFSubsill:
                    return "Subsill";

                case BeamType.SFWindowBlocking:
                    return "WindowBlocking";

                // The truss and EWP names drop their group prefix but keep the underscores.
                case BeamType.TRTop_Chord:
                    return "Top_Chord";

                case BeamType.TRBottom_Chord:
                    return "Bottom_Chord";

                case BeamType.TRWeb:
                    return "Web";

                case BeamType.TRWedge:
                    return "Wedge";

                case BeamType.TRSlider:
                    return "Slider";

                case BeamType.TRCosmetic:
                    return "Cosmetic";

                case BeamType.TRStrongbacks:
                    return "Strongbacks";

                case BeamType.TRRibbons:
                    return "Ribbons";

                case BeamType.TRTruss_Bracing:
                    return "Truss_Bracing";

                case BeamType.EWPBlocking_Panel:
                    return "Blocking_Panel";

                case BeamType.EWPSquash_Block:
                    return "Squash_Block";

                case BeamType.EWPBacker_Block:
                    return "Backer_Block";

                case BeamType.EWPWeb_Stiffener:
                    return "Web_Stiffener";

                case BeamType.EWPFlush_Beam:
                    return "Flush_Beam";

                case BeamType.EWPDropped_Beam:
                    return "Dropped_Beam";

                case BeamType.EWPAccessories:
                    return "Accessories";

                case BeamType.EWPCantilever_Filler:
                    return "Cantilever_Filler";

                case BeamType.EWPFiller_Block:
                    return "Filler_Block";

                case BeamType.Batten:
                    return "Batten";

                // ToGarviNixBeamType has no case for this text, so it reads back as None.
                case BeamType.NonLoadBearing:
                    return "Non Load Bearing";

                // An undefined value leaves the switch here and gets the message built below
                // instead of a name.
                default:
                    break;
            }

            // An enum value with no named member is formatted as its number, for example "Unknown
            // BeamType: '999'.". Passing this message back to ToGarviNixBeamType yields None.
            return String.Format("Unknown BeamType: '{0}'.", type);
        }
        #endregion

        #region OpeningType

        /// <summary>
        /// Converts a DXA opening type name into a garviNix opening type.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static OpeningType ToGarviNixOpeningType(string name)
        {
            // Matches four names exactly and case-sensitively. Each matches the text
            // ToGarviNixOpeningTypeName writes, so the four types round-trip.
            switch (name)
            {
                // The spelling "Assemby" must stay identical to the text produced by
                // ToGarviNixOpeningTypeName, so that Assembly round-trips.
                case "Assemby":
                    return OpeningType.Assembly;

                case "Opening":
                    return OpeningType.Opening;

                case "Window":
                    return OpeningType.Window;

                case "Door":
                    return OpeningType.Door;

                // Null, "None", the full spelling "Assembly", other letter cases and the "Unknown
                // OpeningType" message all give None.
                default:
                    return OpeningType.None;
            }
        }

        /// <summary>
        /// Converts a garviNix opening type into a DXA opening type name.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string ToGarviNixOpeningTypeName(OpeningType type)
        {
            // Reverse of ToGarviNixOpeningType. "None" is returned for None but reads back as None
            // only through the default branch.
            switch (type)
            {
                case OpeningType.Assembly:
                    return "Assemby";

                case OpeningType.Opening:
                    return "Opening";

                case OpeningType.Window:
                    return "Window";

                case OpeningType.Door:
                    return "Door";

                case OpeningType.None:
                    return "None";

                // The message puts the value's number in the quotes when the value has no named
                // member. ToGarviNixOpeningType reads that message as None.
                default:
                    return String.Format("Unknown OpeningType: '{0}'.", type);
            }
        }

        #endregion

        /// <summary>
        /// Negative model zones become 5 - zone, so -1 becomes 6 and -5 becomes 10, while zero and
        /// positive zones stay as they are. Only model zones of 5 or less come back unchanged
        /// through ToModelZone: 7 passes through here as 7, but ToModelZone turns it into -2.
        /// </summary>
        public static int ToGarviNixZone(int modelZone)
        {
            int hsbZone;

            // Zero is not negative and is kept as 0. The subtraction overflows for values within a
            // few of int.MinValue.
            if (modelZone < 0)
                hsbZone = 5 - modelZone;
            else
                hsbZone = modelZone;

            return hsbZone;
        }

        /// <summary>
        /// Inverse of ToGarviNixZone. Any zone above 5 becomes 5 - zone, so 6 becomes -1 and 10
        /// becomes -5. Zones 5 and below, negatives included, are returned unchanged. A round trip
        /// through both methods returns the original value for every int that does not overflow.
        /// </summary>
        public static int ToModelZone(int garviNixZone)
        {
            int zone;

            // The cut-off must stay at 5 to match ToGarviNixZone. Otherwise zone 5 or zone 6 would
            // no longer round-trip.
            if (garviNixZone > 5)
                zone = 5 - garviNixZone;
            else
                zone = garviNixZone;

            return zone;
        }

        /// <summary>
        /// Each accepted name is "_kDoorType" followed by the member name, matched exactly and
        /// case-sensitively. Null, empty or unknown text gives None. The method is internal, so
        /// only code in this assembly can call it.
        /// </summary>
        internal static DoorType ToDoorType(string dt)
        {
            switch (dt)
            {
                case "_kDoorTypeCustom":
                    return DoorType.Custom;

                case "_kDoorTypeSingle":
                    return DoorType.Single;

                case "_kDoorTypeDouble":
                    return DoorType.Double;

                case "_kDoorTypeSingleDhung":
                    return DoorType.SingleDhung;

                case "_kDoorTypeDoubleDhung":
                    return DoorType.DoubleDhung;

                case "_kDoorTypeDoubleOpposing":
                    return DoorType.DoubleOpposing;

                case "_kDoorTypeUneven":
                    return DoorType.Uneven;

                case "_kDoorTypeUnevenDhung":
                    return DoorType.UnevenDhung;

                case "_kDoorTypeUnevenOpposing":
                    return DoorType.UnevenOpposing;

                case "_kDoorTypeBifold":
                    return DoorType.Bifold;

                case "_kDoorTypeBifoldDouble":
                    return DoorType.BifoldDouble;

                case "_kDoorTypePocket":
                    return DoorType.Pocket;

                case "_kDoorTypeDoublePocket":
                    return DoorType.DoublePocket;

                case "_kDoorTypeSlidingDouble":
                    return DoorType.SlidingDouble;

                case "_kDoorTypeSlidingTriple":
                    return DoorType.SlidingTriple;

                case "_kDoorTypeOverhead":
                    return DoorType.Overhead;

                case "_kDoorTypeRevolving":
                    return DoorType.Revolving;

                case "_kDoorTypePassThrough":
                    return DoorType.PassThrough;

                case "_kDoorTypeAccordion":
                    return DoorType.Accordion;

                case "_kDoorTypePanel":
                    return DoorType.Panel;

                case "_kDoorTypeCommunicating":
                    return DoorType.Communicating;

                // Unknown door names give None rather than an exception.
                default:
                    return DoorType.None;
            }
        }

        internal static string ToDoorTypeString(this DoorType dt)
        {
            switch (dt)
            {
                case DoorType.Custom:
                    return "_kDoorTypeCustom";

                case DoorType.Single:
                    return "_kDoorTypeSingle";

                case DoorType.Double:
                    return "_kDoorTypeDouble";

                case DoorType.SingleDhung:
                    return "_kDoorTypeSingleDhung";

                case DoorType.DoubleDhung:
                    return "_kDoorTypeDoubleDhung";

                case DoorType.DoubleOpposing:
                    return "_kDoorTypeDoubleOpposing";

                case DoorType.Uneven:
                    return "_kDoorTypeUneven";

                case DoorType.UnevenDhung:
                    return "_kDoorTypeUnevenDhung";

                case DoorType.UnevenOpposing:
                    return "_kDoorTypeUnevenOpposing";

                case DoorType.Bifold:
                    return "_kDoorTypeBifold";

                case DoorType.BifoldDouble:
                    return "_kDoorTypeBifoldDouble";

                case DoorType.Pocket:
                    return "_kDoorTypePocket";

                case DoorType.DoublePocket:
                    return "_kDoorTypeDoublePocket";

                case DoorType.SlidingDouble:
                    return "_kDoorTypeSlidingDouble";

                case DoorType.SlidingTriple:
                    return "_kDoorTypeSlidingTriple";

                case DoorType.Overhead:
                    return "_kDoorTypeOverhead";

                case DoorType.Revolving:
                    return "_kDoorTypeRevolving";

                case DoorType.PassThrough:
                    return "_kDoorTypePassThrough";

                case DoorType.Accordion:
                    return "_kDoorTypeAccordion";

                case DoorType.Panel:
                    return "_kDoorTypePanel";

                case DoorType.Communicating:
                    return "_kDoorTypeCommunicating";

                default:
                    return "";
            }
        }

        internal static WindowType ToWindowType(string wt)
        {
            switch (wt)
            {
                case "_kWindowTypeCustom":
                    return WindowType.Custom;

                case "_kWindowTypePicture":
                    return WindowType.Picture;

                case "_kWindowTypeSingleHung":
                    return WindowType.SingleHung;

                case "_kWindowTypeDoubleHung":
                    return WindowType.DoubleHung;

                case "_kWindowTypeAwning":
                    return WindowType.Awning;

                case "_kWindowTypeCasement":
                    return WindowType.Casement;

                case "_kWindowTypeGlider":
                    return WindowType.Glider;

                case "_kWindowTypeTransom":
                    return WindowType.Transom;

                case "_kWindowTypePassThrough":
                    return WindowType.PassThrough;

                case "_kWindowTypeSingleCasement":
                    return WindowType.SingleCasement;

                case "_kWindowTypeSingleHopper":
                    return WindowType.SingleHopper;

                case "_kWindowTypeSingleAwning":
                    return WindowType.SingleAwning;

                case "_kWindowTypeVerticalPivot":
                    return WindowType.VerticalPivot;

                case "_kWindowTypeHorizontalPivot":
                    return WindowType.HorizontalPivot;

                case "_kWindowTypeUnevenSingleHung":
                    return WindowType.UnevenSingleHung;

                case "_kWindowTypeUnevenDoubleHung":
                    return WindowType.UnevenDoubleHung;
            }
            // Reached for null, empty and unknown text, which all give None.
            return WindowType.None;
        }

        /// <summary>
        /// Extension method that mirrors ToWindowType, so each listed member produces the name that
        /// method maps back to it. Unlisted values, None included, leave the switch.
        /// </summary>
        internal static string ToWindowTypeString(this WindowType wt)
        {
            switch (wt)
            {
                case WindowType.Custom:
                    return "_kWindowTypeCustom";

                case WindowType.Picture:
                    return "_kWindowTypePicture";

                case WindowType.SingleHung:
                    return "_kWindowTypeSingleHung";

                case WindowType.DoubleHung:
                    return "_kWindowTypeDoubleHung";

                case WindowType.Awning:
                    return "_kWindowTypeAwning";

                case WindowType.Casement:
                    return "_kWindowTypeCasement";

                case WindowType.Glider:
                    return "_kWindowTypeGlider";

                case WindowType.Transom:
                    return "_kWindowTypeTransom";

                case WindowType.PassThrough:
                    return "_kWindowTypePassThrough";

                case WindowType.SingleCasement:
                    return "_kWindowTypeSingleCasement";

                case WindowType.SingleHopper:
                    return "_kWindowTypeSingleHopper";

                case WindowType.SingleAwning:
                    return "_kWindowTypeSingleAwning";

                case WindowType.VerticalPivot:
                    return "_kWindowTypeVerticalPivot";

                case WindowType.HorizontalPivot:
                    return "_kWindowTypeHorizontalPivot";

                case WindowType.UnevenSingleHung:
                    return "_kWindowTypeUnevenSingleHung";

                case WindowType.UnevenDoubleHung:
                    return "_kWindowTypeUnevenDoubleHung";
            }
            // The empty string returned for None and undefined values reads back as None through
            // ToWindowType.
            return "";
        }
    }
}
