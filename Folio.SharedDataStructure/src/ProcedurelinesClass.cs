namespace Folio.SharedDataStructure
{
    /// <summary>
    /// One procedure line of an app: a row of the Procedures / PublishAppProcedures tables
    /// (ProcedureID -1 declares an object, ProcedureID 0 with ProcedureLine 0 is the app header).
    /// </summary>
    public class ProcedurelinesClass
    {
        /// <summary>Row id (idProcedures in the client database, ID on the server).</summary>
        public int ID { get; set; }
        public int AppID { get; set; }
        public int UserID { get; set; }
        public int AppVersion { get; set; }
        public int AppSpecificID { get; set; }
        public int ProcedureID { get; set; }
        public int ProcedureLine { get; set; }
        public int CommandID { get; set; }
        public int CalledProcedureID { get; set; }
        public int ExceptionProcedureID { get; set; }

        /// <summary>Id of the object a declaration line declares; references point here.</summary>
        public int ObjectID { get; set; }
        public string objectNameResolved { get; set; }
        public string ResolvedDomain { get; set; }
        public string parent { get; set; }
        public int ParentID { get; set; }
        public int Active { get; set; }
        public int IsActive { get; set; }
        public int Commented { get; set; }

        public int Integer1 { get; set; }
        public int Integer2 { get; set; }
        public int Integer3 { get; set; }
        public int Integer4 { get; set; }
        public int Integer5 { get; set; }
        public int Integer6 { get; set; }
        public int Integer7 { get; set; }
        public double Double1 { get; set; }
        public double Double2 { get; set; }
        public double Double3 { get; set; }
        public double Double4 { get; set; }
        public double Double5 { get; set; }
        public double Double6 { get; set; }
        public double Double7 { get; set; }
        public string String1 { get; set; }
        public string String2 { get; set; }
        public string String3 { get; set; }
        public string String4 { get; set; }
        public string String5 { get; set; }
        public string String6 { get; set; }
        public string String7 { get; set; }

        #region Procedures the app header (ProcedureID 0, ProcedureLine 0) calls on events
        public int OnResize { get; set; }
        public int onDoubleClick { get; set; }
        public int onActivate { get; set; }
        public int OnLanguageChange { get; set; }
        public int onEnter { get; set; }
        public int onLeave { get; set; }
        public int onMtableUpdate { get; set; }
        public int onMtableQueryID { get; set; }
        public int lanuchFileManager { get; set; }
        #endregion

        #region Lines of the project model (SharedDataStructures.Procedurelines)
        public int PropertyID { get; set; }
        public int ComponentID { get; set; }
        public double NumericValue { get; set; }
        public double NumericValue2 { get; set; }
        public double NumericValue3 { get; set; }
        public double NumericValue4 { get; set; }
        public string StringC1 { get; set; }
        public string StringC3 { get; set; }
        public string StringC5 { get; set; }
        #endregion
    }
}
