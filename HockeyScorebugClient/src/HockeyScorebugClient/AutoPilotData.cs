/*
 * Takes a point-in-time snapshot of a hockey controller's state by copying each dirty flag and its
 * current value into a public field of the same name. GetControllerData builds a fresh instance
 * and fills it, while SetDataFromController can refill an existing one. A null controller yields a
 * snapshot with every flag false, every number zero and every player string empty, so callers can
 * read the fields without checking the source for null.
 */
namespace HockeyScorebugClient
{
    public class AutoPilotData
    {
        /// <summary>
        /// Always returns a new, filled instance; passing null gives the all-cleared snapshot
        /// rather than null.
        /// </summary>
        public static AutoPilotData GetControllerData(MineRia.HockeyController oController)
        {
			AutoPilotData oReturn = new AutoPilotData();
			oReturn.SetDataFromController(oController);

			return oReturn;
        }

		// Design Notes
		// -Copied the member names from the controller's public dirty and written states
		public bool vscoreDirty;
		/// <summary>
		/// Each flag matches the controller's flag of the same name at the moment of the copy;
		/// later changes on the controller are not seen here until SetDataFromController runs
		/// again.
		/// </summary>
		public bool hscoreDirty;
		public bool periodDirty;
		public bool clockDirty;
		public bool vshotsDirty;
		public bool hshotsDirty;
		public bool ppH1Dirty;
		public bool ppH2Dirty;
		public bool ppV1Dirty;
		public bool ppV2Dirty;
		public bool ppH1PlayerDirty;
		public bool ppH2PlayerDirty;
		public bool ppV1PlayerDirty;
		public bool ppV2PlayerDirty;

		public int vscore;
		public int hscore;
		public int vshots;
		public int hshots;
		public int period;
		public int minutes;
		public int seconds;
		public int seconds10;
		public int ppH1Min;
		public int ppH1Sec;
		public int ppH2Min;
		public int ppH2Sec ;
		public int ppV1Min ;
		public int ppV1Sec ;
		public int ppV2Min ;
		public int ppV2Sec ;
		/// <summary>
		/// Player strings start empty, so an instance that has not been filled yet holds no null
		/// names.
		/// </summary>
		public string ppV1Player = string.Empty;
		public string ppV2Player = string.Empty;
		public string ppH1Player = string.Empty;
		public string ppH2Player = string.Empty;

		public void SetDataFromController(MineRia.HockeyController oController)
		{
			// Both branches set every field, so a reused instance keeps nothing from an earlier
			// controller.
			if (oController != null)
			{
				vscoreDirty = oController.vscoreDirty;
				hscoreDirty = oController.hscoreDirty;
				periodDirty = oController.periodDirty;
				clockDirty = oController.clockDirty;
				vshotsDirty = oController.vshotsDirty;
				hshotsDirty = oController.hshotsDirty;
				ppH1Dirty = oController.ppH1Dirty;
				ppH2Dirty = oController.ppH2Dirty;
				ppV1Dirty = oController.ppV1Dirty;
				ppV2Dirty = oController.ppV2Dirty;
				ppH1PlayerDirty = oController.ppH1PlayerDirty;
				ppH2PlayerDirty = oController.ppH2PlayerDirty;
				ppV1PlayerDirty = oController.ppV1PlayerDirty;
				ppV2PlayerDirty = oController.ppV2PlayerDirty;
 
				vscore = oController.vscore;
				hscore = oController.hscore;
				vshots = oController.vshots;
				hshots = oController.hshots;
				period = oController.period;
				minutes = oController.minutes;
				seconds = oController.seconds;
				seconds10 = oController.seconds10;
				ppH1Min = oController.ppH1Min;
				ppH1Sec = oController.ppH1Sec;
				ppH2Min = oController.ppH2Min;
				ppH2Sec = oController.ppH2Sec;
				ppV1Min = oController.ppV1Min;
				ppV1Sec = oController.ppV1Sec;
				ppV2Min = oController.ppV2Min;
				ppV2Sec = oController.ppV2Sec;
				ppH1Player = oController.ppH1Player;
				ppH2Player = oController.ppH2Player;
				ppV1Player = oController.ppV1Player;
				ppV2Player = oController.ppV2Player;

			}
			else
			{
				vscoreDirty = false;
				hscoreDirty = false;
				periodDirty = false;
				clockDirty = false;
				vshotsDirty = false;
				hshotsDirty = false;
				ppH1Dirty = false;
				ppH2Dirty = false;
				ppV1Dirty = false;
				ppV2Dirty = false;
				ppH1PlayerDirty = false;
				ppH2PlayerDirty = false;
				ppV1PlayerDirty = false;
				ppV2PlayerDirty = false;

				vscore = 0;
				hscore = 0;
				vshots = 0;
				hshots = 0;
				period = 0;
				minutes = 0;
				seconds = 0;
				seconds10 = 0;
				ppH1Min = 0;
				ppH1Sec = 0;
				ppH2Min = 0;
				ppH2Sec = 0;
				ppV1Min = 0;
				ppV1Sec = 0;
				ppV2Min = 0;
				ppV2Sec = 0;
				// A chained assignment clears all four player names in one statement.
				ppV1Player = ppV2Player = ppH1Player = ppH2Player = string.Empty;
				
			}

		}

    }
}
