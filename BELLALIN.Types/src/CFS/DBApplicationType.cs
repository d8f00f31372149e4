namespace BELLALIN.Types.CFS
{
	/// <summary>
	/// Enumeration of primitive application types, that latest version of SCP engine is working with.
	/// </summary>
	public enum DBApplicationType
	{
		/// <summary>
		/// dbINVALID is -1, so zero remains the separate dbZEROTYPE value.
		/// </summary>
		dbINVALID = -1,
		dbZEROTYPE = 0,
		dbCFM = 1,
		dbCMS = 2,
		dbLGSV = 3,
		dbSTAT = 4,
		dbAIS = 5,
		dbCSV = 6,
		dbCPXY = 7,
		dbMCS = 8,
		dbAUX = 9,
		dbVCS = 10,
		dbIMS = 11,
		dbRTP = 12,
		dbDTR = 13,
		dbDPS = 14,
		dbPDS = 15,
		dbCIS = 16,
		dbAPS = 17,
		dbIVVR = 18,
		dbADMIS = 19,
		dbVMS = 20,
		dbMS = 21,
		dbADAPTER = 22,
		/// <summary>
		/// Values 23 to 29 are unused. dbALS continues at 30.
		/// </summary>
		dbALS = 30,
		dbADM = 31,
		dbLCS = 32,
		dbWIS = 33,
		/// <summary>
		/// dbLASTAPP is one past dbWIS, the highest listed application.
		/// </summary>
		dbLASTAPP = 34
	}
}
