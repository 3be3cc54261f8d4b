/*
 * Turns raw serial bytes from a scoreboard controller into hockey game state: scores, period,
 * clock, shots and four penalty slots, each with a player and a time. Decode appends each chunk of
 * bytes to a persistent buffer and hands it to the protocol decoder chosen by controllerType. Each
 * decoder realigns to that protocol's start byte, waits for a whole frame, checks its markers,
 * reads every field and then removes the frame. A field is stored and its dirty flag set only when
 * the value changes. Decode clears all flags first, so a caller reads them after each call. A
 * bounded message log records detail when VerboseLog is on.
 */
using System;
using System.Collections.Generic;

namespace MineRia
{
	public class HockeyController
	{
		/// <summary>
		/// Numbering starts at 1: OES is 1, Daktronics 2, Whiteway 3, OES2 4, OES3 5 and
		/// WhitewayDetroit 6. No member has the value 0.
		/// </summary>
		public enum ControllerType
		{
			OES = 1,
			Daktronics,
			Whiteway,
			OES2,
			OES3,
			WhitewayDetroit
		}

		/// <summary>
		/// Selects the decoder that Decode dispatches to. It stays at Whiteway until SetController
		/// receives one of the six names it knows.
		/// </summary>
		public ControllerType controllerType = ControllerType.Whiteway;

		/// <summary>
		/// There is one change flag per field. Decode clears every flag at its start, and a decoder
		/// sets one only when the decoded value differs from the stored value. The flags therefore
		/// describe only the latest Decode call and must be read before the next call.
		/// </summary>
		public bool vscoreDirty;
		public bool hscoreDirty;
		public bool periodDirty;
		public bool clockDirty;
		public bool vshotsDirty;
		public bool hshotsDirty;
		public bool ppH1Dirty;
		public bool ppH2Dirty;
		public bool ppV1Dirty;
		public bool ppV2Dirty;

		/// <summary>
		/// When set, the decoders skip the shot or period fields entirely, so values stored in them
		/// by other code are not overwritten by the feed.
		/// </summary>
		public bool shotsManual = false;
		public bool periodManual = false;

		/// <summary>
		/// Log lines in the form "source[timestamp]: text", oldest first. The list is trimmed by
		/// addMessage and read by GetMessages.
		/// </summary>
		List<string> m_lstMsgs = new List<string>();

		/// <summary>
		/// Returns a copy, so the caller can keep or change it freely. With bClear set, the stored
		/// list is emptied after copying, so each message is handed out only once.
		/// </summary>
		public List<string> GetMessages(bool bClear)
		{
			List<string> lstRet = new List<string>();
			lstRet.AddRange(m_lstMsgs);
			if (bClear)
				m_lstMsgs.Clear();

			return lstRet;
		}
		/// <summary>
		/// Uses a 12-hour hour with no AM/PM marker and hundredths of a second. For example,
		/// 13:05:09.123 prints as "01:05:09.12", the same as 1 AM.
		/// </summary>
		private string curTimeStamp()
		{
			return DateTime.Now.ToString("hh:mm:ss.ff");
		}
		/// <summary>
		/// When the list passes 2000 entries, the oldest 500 are dropped at once. The 2001st
		/// message therefore leaves 1501 entries, which avoids trimming on every add.
		/// </summary>
		private void addMessage(string strSrc, string strMsg)
		{
			m_lstMsgs.Add(strSrc + "["+curTimeStamp()+"]: " + strMsg);
			if (m_lstMsgs.Count > 2000)
				m_lstMsgs.RemoveRange(0, 500);
		}
		/// <summary>
		/// These are the latest decoded values. minutes, seconds and seconds10 form the game clock.
		/// The decoders write seconds10 only when minutes is 0, so above one minute it keeps
		/// whatever value it last had.
		/// </summary>
		public int vscore = 0;
		public int hscore = 0;
		public int period = 0;
		public int minutes = 0;
		public int seconds = 0;
		public int seconds10 = 0;
		/// <summary>
		/// Set when a penalty slot's player text changes, independently of that slot's time flag.
		/// </summary>
		public bool ppH1PlayerDirty;
		public bool ppH2PlayerDirty;
		public bool ppV1PlayerDirty;
		public bool ppV2PlayerDirty;

		/// <summary>
		/// When false, a change in tenths alone no longer sets clockDirty. seconds10 is then only
		/// stored together with a change in minutes or seconds.
		/// </summary>
		public bool clockResolution10ths = true;

		/// <summary>
		/// Shot totals. In Whiteway frames the value 255 is stored as 0.
		/// </summary>
		public int vshots = 0;
		public int hshots = 0;

		/// <summary>
		/// Four penalty slots, each holding minutes and seconds. A value of 0:00 is what the
		/// decoders store when the scoreboard shows no time for a slot.
		/// </summary>
		public int ppH1Min = 0;
		public int ppH1Sec = 0;
		public int ppH2Min = 0;
		public int ppH2Sec = 0;
		public int ppV1Min = 0;
		public int ppV1Sec = 0;
		public int ppV2Min = 0;
		public int ppV2Sec = 0;
		/// <summary>
		/// Player text for each slot. It holds two ASCII characters in the Daktronics and OES
		/// formats and the decimal form of one byte in the Whiteway formats. A blank or absent
		/// player leaves the previous text in place.
		/// </summary>
		public string ppV1Player = string.Empty;
		public string ppV2Player = string.Empty;
		public string ppH1Player = string.Empty;
		public string ppH2Player = string.Empty;

		/// <summary>
		/// Cleared by each Decode call. It is set to the exception message when a frame throws
		/// while being read.
		/// </summary>
		public string errMsg = string.Empty;

		/// <summary>
		/// When true, every changed value, every run of skipped bytes, every completed frame and
		/// every error is added to the message list.
		/// </summary>
		public bool VerboseLog = false;
		/// <summary>
		/// Returns the six names in alphabetical order. Each name is accepted by SetController.
		/// </summary>
		public List<string> EnumControllers()
		{
			List<string> controllers = new List<string>();
			controllers.Add("Daktronics");
			controllers.Add("OES");
			controllers.Add("OES2");
			controllers.Add("OES3");
			controllers.Add("Whiteway");
			controllers.Add("WhitewayDetroit");

			return controllers;
		}
		/// <summary>
		/// Only the protocol changes. Buffered bytes and decoded values are kept, so bytes already
		/// rotated for Whiteway stay rotated if the type changes afterwards.
		/// </summary>
		public void SetController(string _controller)
		{
			switch (_controller)
			{
				case "Whiteway":
					controllerType = ControllerType.Whiteway;
					break;
				case "WhitewayDetroit":
					controllerType = ControllerType.WhitewayDetroit;
					break;
				case "Daktronics":
					controllerType = ControllerType.Daktronics;
					break;
				case "OES":
					controllerType = ControllerType.OES;
					break;
				case "OES2":
					controllerType = ControllerType.OES2;
					break;
				case "OES3":
					controllerType = ControllerType.OES3;
					break;
			}
		}
		/// <summary>
		/// Bytes received but not yet consumed. They persist across Decode calls, so a frame can
		/// arrive spread over several chunks.
		/// </summary>
		List<byte> m_serialBuffer = new List<byte>();

		/// <summary>
		/// Returns true only when a complete frame was accepted in this call. At most one frame is
		/// handled per call, and later bytes wait, so calling again with an empty array can decode
		/// a frame that is already buffered. buffer must not be null.
		/// </summary>
		public bool Decode(byte[] buffer)
		{
			// Resetting here makes the flags and errMsg describe only the frame handled by this
			// call.
			vscoreDirty = hscoreDirty = periodDirty = clockDirty = vshotsDirty = hshotsDirty = ppH1Dirty = ppH2Dirty = ppV1Dirty = ppV2Dirty = false;
			ppH1PlayerDirty = ppH2PlayerDirty = ppV1PlayerDirty = ppV2PlayerDirty = false;
			errMsg = string.Empty;

			if(controllerType == ControllerType.Whiteway || controllerType == ControllerType.WhitewayDetroit)
			{
				for (int i = 0; i < buffer.Length; i++ )
				{
					// convert the stupid Whiteway protocol bits to something in the correct order!!!
					int left = buffer[i] << 5;
					// Together with the shift above, this rotates the byte right by three bits:
					// the low three bits move to the top and the rest move down. For example, 0x08
					// gives 256 + 1, which the byte cast turns into 1, and 0x01 gives 32.
					int right = buffer[i] >> 3;
					m_serialBuffer.Add((byte)(left + right));
				}
			}
			else
			{
				// Bytes for the other protocols are buffered unchanged.
				for (int i = 0; i < buffer.Length; i++ )
					m_serialBuffer.Add(buffer[i]);
			}
			switch (controllerType)
			{
				case ControllerType.Whiteway:
					return DecodeWhiteway();
				case ControllerType.WhitewayDetroit:
					return DecodeWhitewayDetroit();
				case ControllerType.OES:
					return DecodeOES();
				case ControllerType.OES2:
					return DecodeOES2();
				case ControllerType.OES3:
					return DecodeOES3();
				case ControllerType.Daktronics:
					return DecodeDaktronics();
			}
			// Reached only for a controller type with no case above.
			return false;
		}
		/// <summary>
		/// Reads a 52-byte frame of ASCII text. Byte 0 is 1 and byte 51 is 4. Scores, shots and
		/// period are two-character fields, and the clock and each penalty slot are split into
		/// two-character pieces.
		/// </summary>
		private bool DecodeDaktronics()
		{
			// A whole frame must be buffered before anything is removed or decoded. A shorter
			// buffer is left for the next call.
			if (m_serialBuffer.Count < 52) return false;

			// Realigns to the next start byte. If no 1 follows index 0, no byte can start a frame
			// and the whole buffer is removed.
			if (m_serialBuffer[0] != 1)
			{
				// The search starts at 1 because index 0 is already known not to be a start byte.
				int offset = m_serialBuffer.IndexOf(1, 1);
				if (offset < 0) offset = m_serialBuffer.Count;
				if (offset > 0)
				{
					if (VerboseLog)
						addMessage("DAK", "Removed [0, " + (offset-1) + "] - '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, offset).ToArray()) + "'");
					m_serialBuffer.RemoveRange(0, offset);
					if (m_serialBuffer.Count < 52) return false;
				}
			}
			try
			{
				// A start or end byte that does not match returns false.
				if (m_serialBuffer[0] == 1 && m_serialBuffer[51] == 4)
				{
					string tok;
					int tokInt;
					// HScore
					tok = System.Convert.ToChar(m_serialBuffer[9]).ToString() +
						System.Convert.ToChar(m_serialBuffer[10]).ToString();
					// TryParse accepts a leading space, so " 5" gives 5. A field that cannot be
					// parsed, such as two blanks, keeps the previous score and sets no flag.
					if (Int32.TryParse(tok, out tokInt))
					{
						if(this.hscore != tokInt)
						{
							this.hscore = tokInt;
							this.hscoreDirty = true;
							if (VerboseLog)
								addMessage("DAK", "HScore=" + this.hscore);
						}
					}
					// VScore
					tok = System.Convert.ToChar(m_serialBuffer[11]).ToString() +
						System.Convert.ToChar(m_serialBuffer[12]).ToString();
					if (Int32.TryParse(tok, out tokInt))
					{
						if(this.vscore != tokInt)
						{
							this.vscore = tokInt;
							this.vscoreDirty = true;
							if (VerboseLog)
								addMessage("DAK", "VScore=" + this.vscore);
						}
					}
					// Period
					if (!periodManual)
					{
						// "OT" is stored as period 4. Other text that cannot be parsed becomes 0,
						// which the check below never stores.
						tok = System.Convert.ToChar(m_serialBuffer[19]).ToString() +
							System.Convert.ToChar(m_serialBuffer[20]).ToString();
						if (tok == "OT")
							tokInt = 4;
						else if (!Int32.TryParse(tok, out tokInt))
							tokInt = 0;
						// A period of 0 is never stored, so a blank or unreadable field keeps the
						// last period.
						if (tokInt > 0)
						{
							if (this.period != tokInt)
							{
								this.period = tokInt;
								this.periodDirty = true;
								if (VerboseLog)
									addMessage("DAK", "Period=" + this.period);
							}
						}
					}
					// HShots
					if (!shotsManual)
					{
						// Home shots are at 15-16 and visiting shots at 17-18. A field that cannot
						// be parsed keeps the previous count.
						tok = System.Convert.ToChar(m_serialBuffer[15]).ToString() +
							System.Convert.ToChar(m_serialBuffer[16]).ToString();
						if (Int32.TryParse(tok, out tokInt))
						{
							if (this.hshots != tokInt)
							{
								this.hshots = tokInt;
								this.hshotsDirty = true;
								if (VerboseLog)
									addMessage("DAK", "HShots=" + this.hshots);
							}
						}
						// VShots
						tok = System.Convert.ToChar(m_serialBuffer[17]).ToString() +
							System.Convert.ToChar(m_serialBuffer[18]).ToString();
						if (Int32.TryParse(tok, out tokInt))
						{
							if (this.vshots != tokInt)
							{
								this.vshots = tokInt;
								this.vshotsDirty = true;
								if (VerboseLog)
									addMessage("DAK", "VShots=" + this.vshots);
							}
						}
					}
					// PowerPlays
					Int32 min = 0; Int32 sec = 0;

					// PP H1
					tok = System.Convert.ToChar(m_serialBuffer[21]).ToString() + 
						System.Convert.ToChar(m_serialBuffer[22]).ToString();
					// A blank player field keeps the previous player, so only the time can clear a
					// slot.
					if( tok.Trim().Length > 0 && this.ppH1Player != tok)
					{
						this.ppH1Player = tok;
						this.ppH1PlayerDirty = true;
						if (VerboseLog)
							addMessage("DAK", "PPH1Player="+this.ppH1Player);
					}
					tok = System.Convert.ToChar(m_serialBuffer[23]).ToString() +
						System.Convert.ToChar(m_serialBuffer[24]).ToString();
					// A blank minutes field means no penalty and stores 00:00. Otherwise ToInt16
					// is used, which throws on a field that has text but is not a number. That
					// exception goes to the catch at the end, and the frame is refused.
					if (tok.Trim().Length > 0)
					{
						min = System.Convert.ToInt16(tok);
						// Seconds are read from 26-27. Byte 25 is not read.
						tok = System.Convert.ToChar(m_serialBuffer[26]).ToString() +
							System.Convert.ToChar(m_serialBuffer[27]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppH1Min != min || this.ppH1Sec != sec)
						{
							this.ppH1Min = min; this.ppH1Sec = sec;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("DAK", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					else
					{
						// A blank minutes field clears the slot to 0:00. The flag is set only if
						// the slot held time before.
						if (this.ppH1Min != 0 || this.ppH1Sec != 0)
						{
							this.ppH1Min = 0; this.ppH1Sec = 0;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("DAK", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					// PP H2
					tok = System.Convert.ToChar(m_serialBuffer[28]).ToString() +
						System.Convert.ToChar(m_serialBuffer[29]).ToString();
					// Slot H2 uses 28-29 for the player, 30-31 for minutes and 33-34 for seconds.
					// Byte 32 is not read, and the handling matches H1.
					if (tok.Trim().Length > 0 && this.ppH2Player != tok)
					{
						this.ppH2Player = tok;
						this.ppH2PlayerDirty = true;
						if (VerboseLog)
							addMessage("DAK", "PPH2Player="+this.ppH2Player);
					}
					tok = System.Convert.ToChar(m_serialBuffer[30]).ToString() +
						System.Convert.ToChar(m_serialBuffer[31]).ToString();
					if (tok.Trim().Length > 0)
					{
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[33]).ToString() +
							System.Convert.ToChar(m_serialBuffer[34]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppH2Min != min || this.ppH2Sec != sec)
						{
							this.ppH2Min = min; this.ppH2Sec = sec;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("DAK", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH2Min != 0 || this.ppH2Sec != 0)
						{
							this.ppH2Min = 0; this.ppH2Sec = 0;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("DAK", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					// PP V1
					tok = System.Convert.ToChar(m_serialBuffer[35]).ToString() +
						System.Convert.ToChar(m_serialBuffer[36]).ToString();
					// Slot V1 uses 35-36 for the player, 37-38 for minutes and 40-41 for seconds.
					// Byte 39 is not read.
					if (tok.Trim().Length > 0 && this.ppV1Player != tok)
					{
						this.ppV1Player = tok;
						this.ppV1PlayerDirty = true;
						if (VerboseLog)
							addMessage("DAK", "PPV1Player=" + this.ppV1Player);
					}
					tok = System.Convert.ToChar(m_serialBuffer[37]).ToString() +
						System.Convert.ToChar(m_serialBuffer[38]).ToString();
					if (tok.Trim().Length > 0)
					{
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[40]).ToString() +
							System.Convert.ToChar(m_serialBuffer[41]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppV1Min != min || this.ppV1Sec != sec)
						{
							this.ppV1Min = min; this.ppV1Sec = sec;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("DAK", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV1Min != 0 || this.ppV1Sec != 0)
						{
							this.ppV1Min = 0; this.ppV1Sec = 0;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("DAK", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					// PP V2
					tok = System.Convert.ToChar(m_serialBuffer[42]).ToString() +
						System.Convert.ToChar(m_serialBuffer[43]).ToString();
					// Slot V2 uses 42-43 for the player, 44-45 for minutes and 47-48 for seconds.
					// Byte 46 is not read.
					if (tok.Trim().Length > 0 && this.ppV2Player != tok)
					{
						this.ppV2Player = tok;
						this.ppV2PlayerDirty = true;
						if (VerboseLog)
							addMessage("DAK", "PPV2Player=" + this.ppV2Player);
					}
					tok = System.Convert.ToChar(m_serialBuffer[44]).ToString() +
						System.Convert.ToChar(m_serialBuffer[45]).ToString();
					if (tok.Trim().Length > 0)
					{
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[47]).ToString() +
							System.Convert.ToChar(m_serialBuffer[48]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppV2Min != min || this.ppV2Sec != sec)
						{
							this.ppV2Min = min; this.ppV2Sec = sec;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("DAK", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV2Min != 0 || this.ppV2Sec != 0)
						{
							this.ppV2Min = 0; this.ppV2Sec = 0;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("DAK", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					// Clock
					Int32 seconds_10 = 0;
					tok = System.Convert.ToChar(m_serialBuffer[1]).ToString() +
						System.Convert.ToChar(m_serialBuffer[2]).ToString();
					// Minutes are read from 1-2 and seconds from 4-5. Text that cannot be parsed
					// becomes 0, so an unreadable minutes field also takes the tenths branch
					// below.
					if (!Int32.TryParse(tok, out min))
						min = 0;
					tok = System.Convert.ToChar(m_serialBuffer[4]).ToString() +
						System.Convert.ToChar(m_serialBuffer[5]).ToString();
					if (!Int32.TryParse(tok, out sec))
						sec = 0;
					// Tenths, a single character at index 7, are read only when minutes is 0. For
					// example, "00", "45" and "7" give 0:45.7.
					if (min == 0)
					{
						tok = System.Convert.ToChar(m_serialBuffer[7]).ToString();
						if (!Int32.TryParse(tok, out seconds_10))
							seconds_10 = 0;
						// A change in tenths counts only when clockResolution10ths is on.
						// Otherwise a tenths-only change leaves all three fields and the flag
						// untouched.
						if (this.minutes != min || this.seconds != sec || (clockResolution10ths && this.seconds10 != seconds_10))
						{
							this.minutes = min;
							this.seconds = sec;
							this.seconds10 = seconds_10;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("DAK", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00") + "." + this.seconds10.ToString("0"));
						}
					}
					else
					{
						// At a minute or more, tenths are neither read nor compared, and seconds10
						// keeps its earlier value.
						if (this.minutes != min || this.seconds != sec)
						{
							this.minutes = min;
							this.seconds = sec;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("DAK", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00"));
						}
					}

					if (VerboseLog)
						addMessage("DAK", "Done - Clearing '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, 52).ToArray()) + "'");
					// The frame is removed only after every field has been decoded.
					m_serialBuffer.RemoveRange(0, 52);

					return true;
				}
			}
			catch (Exception e)
			{
				// Fields decoded before the exception keep their new values and dirty flags, even
				// though this call returns false.
				errMsg = e.Message;
				if (VerboseLog)
					addMessage("DAK", "Error - " + errMsg);
			}
			// A refused frame loses its start byte, so the next call realigns to the next one.
			if (m_serialBuffer[0] == 1) m_serialBuffer.RemoveAt(0);
			return false;
		}
		/// <summary>
		/// Reads a 45-byte frame. Byte 0 is 2, byte 1 is 't' and byte 44 is 13. Digits are ASCII,
		/// ':' stands for a blank digit, and some digits carry 128 added on top, which the code
		/// strips before reading them.
		/// </summary>
		private bool DecodeOES()
		{
			// As with Daktronics, nothing is removed until a full frame could be present.
			if (m_serialBuffer.Count < 45) return false;

			if (m_serialBuffer[0] != 2)
			{
				// Skips to the next 2 after index 0, or clears everything when there is none. The
				// length is then checked again.
				int offset = m_serialBuffer.IndexOf(2, 1);
				if (offset < 0) offset = m_serialBuffer.Count;
				if (offset > 0)
				{
					if (VerboseLog)
						addMessage("OES", "Removed [0, " + (offset-1) + "] - '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, offset).ToArray()) + "'");
					m_serialBuffer.RemoveRange(0, offset);
					if (m_serialBuffer.Count < 45) return false;
				}
			}
			try
			{
				// A mismatched marker skips the field reads. Control falls to the end, where the
				// start byte is dropped.
				if (m_serialBuffer[1] == (byte)'t' && m_serialBuffer[44] == 13)
				{
					string tok;
					int tokInt;
					// HScore
					tokInt = 0;
					tok = System.Convert.ToChar(m_serialBuffer[7]).ToString() +
						System.Convert.ToChar(m_serialBuffer[8]).ToString();
					// A blank digit is shown as ':' and is read as 0, so ":5" becomes "05", which
					// is 5.
					tok = tok.Replace(':', '0');
					// ToInt16 throws on any other non-digit. The catch then refuses the whole
					// frame.
					tokInt = System.Convert.ToInt16(tok);
					if (this.hscore != tokInt)
					{
						this.hscore = tokInt;
						this.hscoreDirty = true;
						if (VerboseLog)
							addMessage("OES", "HScore=" + this.hscore);
					}
					// VScore
					tok = System.Convert.ToChar(m_serialBuffer[9]).ToString() +
						System.Convert.ToChar(m_serialBuffer[10]).ToString();
					tok = tok.Replace(':', '0');
					tokInt = System.Convert.ToInt16(tok);
					if (this.vscore != tokInt)
					{
						this.vscore = tokInt;
						this.vscoreDirty = true;
						if (VerboseLog)
							addMessage("OES", "VScore=" + this.vscore);
					}
					// Period
					if (!periodManual)
					{
						// The period is one ASCII digit, so subtracting 48 gives its value; for
						// example, '2' (50) gives 2. The value is stored without any range check.
						tokInt = m_serialBuffer[6] - 48;
						if (this.period != tokInt)
						{
							this.period = tokInt;
							this.periodDirty = true;
							if (VerboseLog)
								addMessage("OES", "Period=" + this.period);
						}
					}
					// Shots
					if (!shotsManual)
					{
						// Home shots are at 18-19 and visiting shots at 20-21. A blank ':' digit
						// counts as 0.
						tok = System.Convert.ToChar(m_serialBuffer[18]).ToString() +
							System.Convert.ToChar(m_serialBuffer[19]).ToString();
						tokInt = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.hshots != tokInt)
						{
							this.hshots = tokInt;
							this.hshotsDirty = true;
							if (VerboseLog)
								addMessage("OES", "HShots=" + this.hshots);
						}
						tok = System.Convert.ToChar(m_serialBuffer[20]).ToString() +
							System.Convert.ToChar(m_serialBuffer[21]).ToString();
						tokInt = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.vshots != tokInt)
						{
							this.vshots = tokInt;
							this.vshotsDirty = true;
							if (VerboseLog)
								addMessage("OES", "VShots=" + this.vshots);
						}
					}
					// PowerPlays
					Int32 min = 0; Int32 sec = 0;
					// PP H1
					tok = System.Convert.ToChar(m_serialBuffer[22]).ToString() +
						System.Convert.ToChar(m_serialBuffer[23]).ToString();
					// A blank player keeps the previous text, the same rule Daktronics uses.
					if (tok.Trim().Length > 0 && this.ppH1Player != tok)
					{
							this.ppH1Player = tok;
							this.ppH1PlayerDirty = true;
							if (VerboseLog)
								addMessage("OES", "PPH1Player="+this.ppH1Player);
					}
					// A ':' in the minutes digit means the slot is empty, and the slot is cleared
					// to 0:00.
					if (System.Convert.ToChar(m_serialBuffer[24]) != ':')
					{
						// Minutes are one digit and seconds two. Bytes above 128 have 128 taken
						// off first. For example, 0xB1, 0xB3 and '0' give '1' and "30", which is
						// 1:30.
						tok = System.Convert.ToChar(m_serialBuffer[24] > 128 ? m_serialBuffer[24] - 128 : m_serialBuffer[24]).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[25] > 128 ? m_serialBuffer[25] - 128 : m_serialBuffer[25]).ToString() +
							System.Convert.ToChar(m_serialBuffer[26]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppH1Min != min || this.ppH1Sec != sec)
						{
							this.ppH1Min = min; this.ppH1Sec = sec;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("OES", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH1Min != 0 || this.ppH1Sec != 0)
						{
							this.ppH1Min = 0; this.ppH1Sec = 0;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("OES", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					// PP H2
					tok = System.Convert.ToChar(m_serialBuffer[27]).ToString() +
						System.Convert.ToChar(m_serialBuffer[28]).ToString();
					// Slot H2 uses 27-28 for the player, 29 for minutes and 30-31 for seconds,
					// with the same rules as H1.
					if (tok.Trim().Length > 0 && this.ppH2Player != tok)
					{
						this.ppH2Player = tok;
						this.ppH2PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES", "PPH2Player=" + this.ppH2Player);
					}
					if (System.Convert.ToChar(m_serialBuffer[29]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[29] > 128 ? m_serialBuffer[29] - 128 : m_serialBuffer[29]).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[30] > 128 ? m_serialBuffer[30] - 128 : m_serialBuffer[30]).ToString() +
							System.Convert.ToChar(m_serialBuffer[31]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppH2Min != min || this.ppH2Sec != sec)
						{
							this.ppH2Min = min; this.ppH2Sec = sec;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("OES", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH2Min != 0 || this.ppH2Sec != 0)
						{
							this.ppH2Min = 0; this.ppH2Sec = 0;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("OES", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					// PP V1
					tok = System.Convert.ToChar(m_serialBuffer[32]).ToString() +
						System.Convert.ToChar(m_serialBuffer[33]).ToString();
					// Slot V1 uses 32-33 for the player, 34 for minutes and 35-36 for seconds.
					if (tok.Trim().Length > 0 && this.ppV1Player != tok)
					{
						this.ppV1Player = tok;
						this.ppV1PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES", "PPV1Player=" + this.ppV1Player);
					}
					if (System.Convert.ToChar(m_serialBuffer[34]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[34] > 128 ? m_serialBuffer[34] - 128 : m_serialBuffer[34]).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[35] > 128 ? m_serialBuffer[35] - 128 : m_serialBuffer[35]).ToString() +
							System.Convert.ToChar(m_serialBuffer[36]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppV1Min != min || this.ppV1Sec != sec)
						{
							this.ppV1Min = min; this.ppV1Sec = sec;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("OES", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV1Min != 0 || this.ppV1Sec != 0)
						{
							this.ppV1Min = 0; this.ppV1Sec = 0;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("OES", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					// PP V2
					tok = System.Convert.ToChar(m_serialBuffer[37]).ToString() +
						System.Convert.ToChar(m_serialBuffer[38]).ToString();
					// Slot V2 uses 37-38 for the player, 39 for minutes and 40-41 for seconds.
					if (tok.Trim().Length > 0 && this.ppV2Player != tok)
					{
						this.ppV2Player = tok;
						this.ppV2PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES", "PPV2Player=" + this.ppV2Player);
					}
					if (System.Convert.ToChar(m_serialBuffer[39]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[39] > 128 ? m_serialBuffer[39] - 128 : m_serialBuffer[39]).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[40] > 128 ? m_serialBuffer[40] - 128 : m_serialBuffer[40]).ToString() +
							System.Convert.ToChar(m_serialBuffer[41]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppV2Min != min || this.ppV2Sec != sec)
						{
							this.ppV2Min = min; this.ppV2Sec = sec;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("OES", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV2Min != 0 || this.ppV2Sec != 0)
						{
							this.ppV2Min = 0; this.ppV2Sec = 0;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("OES", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					// Clock
					Int32 seconds_10 = 0;
					if (System.Convert.ToChar(m_serialBuffer[5]) == ':')	// if there is a :, the tenths of a second are displayed...
					{
						min = 0;
						// Under a minute, seconds come from bytes 2-3. Byte 4 is a tenths digit
						// that carries 128 and is offset from ASCII. For example, '4', '5' and
						// 0xB7 (183) give 45 seconds and 183 - 48 - 128 = 7 tenths, which is
						// 0:45.7.
						tok = System.Convert.ToChar(m_serialBuffer[2] > 128 ? m_serialBuffer[2] - 128 : m_serialBuffer[2]).ToString() +
							System.Convert.ToChar(m_serialBuffer[3]).ToString();
						sec = System.Convert.ToInt16(tok.Replace(':', '0'));
						seconds_10 = m_serialBuffer[4] - 48 - 128;
						if (this.minutes != min || this.seconds != sec || (clockResolution10ths && this.seconds10 != seconds_10))
						{
							this.minutes = min;
							this.seconds = sec;
							this.seconds10 = seconds_10;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("OES", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00")+"."+this.seconds10.ToString("0"));
						}
					}
					else
					{
						tok = System.Convert.ToChar(m_serialBuffer[2] > 128 ? m_serialBuffer[2] - 128 : m_serialBuffer[2]).ToString() +
							System.Convert.ToChar(m_serialBuffer[3] - 128).ToString();
						// At a minute or more, bytes 3 and 4 always have 128 taken off. For
						// example, '1', 0xB2, 0xB3 and '5' give "12" and "35", which is 12:35. A
						// byte below 128 there gives a negative value, ToChar throws on it, and
						// the frame is refused.
						min = System.Convert.ToInt16(tok.Replace(':', '0'));
						tok = System.Convert.ToChar(m_serialBuffer[4]-128).ToString() +
							System.Convert.ToChar(m_serialBuffer[5]).ToString();
						sec = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.minutes != min || this.seconds != sec)
						{
							this.minutes = min;
							this.seconds = sec;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("OES", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00"));
						}
					}
					if (VerboseLog)
						addMessage("OES", "Done - Clearing '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, 45).ToArray()) + "'");
					// The frame is consumed only after every field has been read. Any bytes after
					// it wait for the next call.
					m_serialBuffer.RemoveRange(0, 45);
					return true;
				}
			}
			catch (Exception e)
			{
				// Values that were already updated before the failure keep their new values and
				// their flags.
				errMsg = e.Message;
				if (VerboseLog)
					addMessage("OES", "Error - " + errMsg);
			}
			// Only the start byte is dropped. The rest of the refused frame stays buffered and is
			// skipped by the next call's realignment, up to the next byte equal to 2.
			if (m_serialBuffer[0] == 2) m_serialBuffer.RemoveAt(0);
			return false;
		}
		/// <summary>
		/// Reads a 55-byte frame with the same markers as OES, with byte 54 being 13. Scores,
		/// period and clock sit where OES has them, but shots and penalty slots are in other
		/// places, and the penalty digits always have 128 taken off.
		/// </summary>
		private bool DecodeOES2()
		{
			// Nothing is decoded until 55 bytes are buffered.
			if (m_serialBuffer.Count < 55) return false;

			if (m_serialBuffer[0] != 2)
			{
				int offset = m_serialBuffer.IndexOf(2, 1);
				if (offset < 0) offset = m_serialBuffer.Count;
				if (offset > 0)
				{
					if (VerboseLog)
						addMessage("OES2", "Removed [0, " + (offset-1) + "] - '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, offset).ToArray()) + "'");
					m_serialBuffer.RemoveRange(0, offset);
					if (m_serialBuffer.Count < 55) return false;
				}
			}
			try
			{
				// The end marker is at 54 here, the last byte of the longer frame.
				if (m_serialBuffer[1] == (byte)'t' && m_serialBuffer[54] == 13)
				{
					string tok;
					int tokInt;
					// HScore
					tokInt = 0;
					tok = System.Convert.ToChar(m_serialBuffer[7]).ToString() +
						System.Convert.ToChar(m_serialBuffer[8]).ToString();
					tok = tok.Replace(':', '0');
					tokInt = System.Convert.ToInt16(tok);
					if (this.hscore != tokInt)
					{
						this.hscore = tokInt;
						this.hscoreDirty = true;
						if (VerboseLog)
							addMessage("OES2", "HScore=" + this.hscore);
					}
					// VScore
					tok = System.Convert.ToChar(m_serialBuffer[9]).ToString() +
						System.Convert.ToChar(m_serialBuffer[10]).ToString();
					tok = tok.Replace(':', '0');
					tokInt = System.Convert.ToInt16(tok);
					if (this.vscore != tokInt)
					{
						this.vscore = tokInt;
						this.vscoreDirty = true;
						if (VerboseLog)
							addMessage("OES2", "VScore=" + this.vscore);
					}
					// Period
					if (!periodManual)
					{
						tokInt = m_serialBuffer[6] - 48;
						if (this.period != tokInt)
						{
							this.period = tokInt;
							this.periodDirty = true;
							if (VerboseLog)
								addMessage("OES2", "Period=" + this.period);
						}
					}
					// Shots
					if (!shotsManual)
					{
						// Home shots are at 16-17 and visiting shots at 35-36. Bytes 28-34 between
						// the home slots and visiting shots are not read.
						tok = System.Convert.ToChar(m_serialBuffer[16]).ToString() +
							System.Convert.ToChar(m_serialBuffer[17]).ToString();
						tokInt = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.hshots != tokInt)
						{
							this.hshots = tokInt;
							this.hshotsDirty = true;
							if (VerboseLog)
								addMessage("OES2", "HShots=" + this.hshots);
						}
						tok = System.Convert.ToChar(m_serialBuffer[35]).ToString() +
							System.Convert.ToChar(m_serialBuffer[36]).ToString();
						tokInt = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.vshots != tokInt)
						{
							this.vshots = tokInt;
							this.vshotsDirty = true;
							if (VerboseLog)
								addMessage("OES2", "VShots=" + this.vshots);
						}
					}
					// PowerPlays
					Int32 min = 0; Int32 sec = 0;
					// PP H1
					tok = System.Convert.ToChar(m_serialBuffer[18]).ToString() +
						System.Convert.ToChar(m_serialBuffer[19]).ToString();
					// Slot H1 uses 18-19 for the player, 20 for minutes and 21-22 for seconds.
					if (tok.Trim().Length > 0 && this.ppH1Player != tok)
					{
						this.ppH1Player = tok;
						this.ppH1PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES2", "PPH1Player=" + this.ppH1Player);
					}
					if (System.Convert.ToChar(m_serialBuffer[20]) != ':')
					{
						// Unlike OES, 128 is always taken off these digits. An unflagged digit
						// therefore turns into a control character, and ToInt16 throws on it. That
						// exception goes to the catch, and the frame is refused.
						tok = System.Convert.ToChar(m_serialBuffer[20] - 128).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[21] - 128).ToString() +
							System.Convert.ToChar(m_serialBuffer[22]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppH1Min != min || this.ppH1Sec != sec)
						{
							this.ppH1Min = min; this.ppH1Sec = sec;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("OES2", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH1Min != 0 || this.ppH1Sec != 0)
						{
							this.ppH1Min = 0; this.ppH1Sec = 0;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("OES2", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					// PP H2
					tok = System.Convert.ToChar(m_serialBuffer[23]).ToString() +
						System.Convert.ToChar(m_serialBuffer[24]).ToString();
					// Slot H2 uses 23-24 for the player, 25 for minutes and 26-27 for seconds.
					if (tok.Trim().Length > 0 && this.ppH2Player != tok)
					{
						this.ppH2Player = tok;
						this.ppH2PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES2", "PPH2Player=" + this.ppH2Player);
					}
					if (System.Convert.ToChar(m_serialBuffer[25]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[25] - 128).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[26] - 128).ToString() +
							System.Convert.ToChar(m_serialBuffer[27]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppH2Min != min || this.ppH2Sec != sec)
						{
							this.ppH2Min = min; this.ppH2Sec = sec;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("OES2", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH2Min != 0 || this.ppH2Sec != 0)
						{
							this.ppH2Min = 0; this.ppH2Sec = 0;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("OES2", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					// PP V1
					tok = System.Convert.ToChar(m_serialBuffer[37]).ToString() +
						System.Convert.ToChar(m_serialBuffer[38]).ToString();
					// Slot V1 uses 37-38 for the player, 39 for minutes and 40-41 for seconds.
					if (tok.Trim().Length > 0 && this.ppV1Player != tok)
					{
						this.ppV1Player = tok;
						this.ppV1PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES2", "PPV1Player=" + this.ppV1Player);
					}
					if (System.Convert.ToChar(m_serialBuffer[39]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[39] - 128).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[40] - 128).ToString() +
							System.Convert.ToChar(m_serialBuffer[41]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppV1Min != min || this.ppV1Sec != sec)
						{
							this.ppV1Min = min; this.ppV1Sec = sec;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("OES2", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV1Min != 0 || this.ppV1Sec != 0)
						{
							this.ppV1Min = 0; this.ppV1Sec = 0;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("OES2", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					// PP V2
					tok = System.Convert.ToChar(m_serialBuffer[42]).ToString() +
						System.Convert.ToChar(m_serialBuffer[43]).ToString();
					// Slot V2 uses 42-43 for the player, 44 for minutes and 45-46 for seconds.
					// Bytes 47-53 are not read.
					if (tok.Trim().Length > 0 && this.ppV2Player != tok)
					{
						this.ppV2Player = tok;
						this.ppV2PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES2", "PPV2Player=" + this.ppV2Player);
					}
					if (System.Convert.ToChar(m_serialBuffer[44]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[44] - 128).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[45] - 128).ToString() +
							System.Convert.ToChar(m_serialBuffer[46]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppV2Min != min || this.ppV2Sec != sec)
						{
							this.ppV2Min = min; this.ppV2Sec = sec;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("OES2", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV2Min != 0 || this.ppV2Sec != 0)
						{
							this.ppV2Min = 0; this.ppV2Sec = 0;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("OES2", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					// Clock
					Int32 seconds_10 = 0;
					if (System.Convert.ToChar(m_serialBuffer[5]) == ':')	// if there is a :, the tenths of a second are displayed...
					{
						min = 0;
						// The clock layout is the same as OES. Under a minute, 128 is taken off
						// byte 2 only when it is above 128, and the tenths digit in byte 4 is
						// taken as 128 plus an ASCII digit.
						tok = System.Convert.ToChar(m_serialBuffer[2] > 128 ? m_serialBuffer[2] - 128 : m_serialBuffer[2]).ToString() +
							System.Convert.ToChar(m_serialBuffer[3]).ToString();
						sec = System.Convert.ToInt16(tok.Replace(':', '0'));
						seconds_10 = m_serialBuffer[4] - 48 - 128;
						if (this.minutes != min || this.seconds != sec || (clockResolution10ths && this.seconds10 != seconds_10))
						{
							this.minutes = min;
							this.seconds = sec;
							this.seconds10 = seconds_10;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("OES2", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00")+"."+this.seconds10.ToString("0"));
						}
					}
					else
					{
						// At a minute or more, bytes 3 and 4 must carry 128; otherwise ToChar
						// throws and the frame is refused.
						tok = System.Convert.ToChar(m_serialBuffer[2] > 128 ? m_serialBuffer[2] - 128 : m_serialBuffer[2]).ToString() +
							System.Convert.ToChar(m_serialBuffer[3] - 128).ToString();
						min = System.Convert.ToInt16(tok.Replace(':', '0'));
						tok = System.Convert.ToChar(m_serialBuffer[4]-128).ToString() +
							System.Convert.ToChar(m_serialBuffer[5]).ToString();
						sec = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.minutes != min || this.seconds != sec)
						{
							this.minutes = min;
							this.seconds = sec;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("OES2", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00"));
						}
					}
					if (VerboseLog)
						addMessage("OES2", "Done - Clearing '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, 55).ToArray()) + "'");
					// All 55 bytes, through the end marker at 54, are consumed.
					m_serialBuffer.RemoveRange(0, 55);
					return true;
				}
			}
			catch (Exception e)
			{
				errMsg = e.Message;
				if (VerboseLog)
					addMessage("OES2", "Error - " + errMsg);
			}
			// The refused frame's remaining bytes are left for the next call's realignment to
			// skip.
			if (m_serialBuffer[0] == 2) m_serialBuffer.RemoveAt(0);
			return false;
		}
		/// <summary>
		/// Reads the OES field positions for scores, period, shots, penalty slots and clock. It
		/// waits for 55 bytes, checks the end marker at 44 and consumes 55 bytes for each accepted
		/// frame.
		/// </summary>
		private bool DecodeOES3()
		{
			// The threshold here is 55 bytes, the same as OES2, although the fields below are read
			// from the OES positions.
			if (m_serialBuffer.Count < 55) return false;

			if (m_serialBuffer[0] != 2)
			{
				int offset = m_serialBuffer.IndexOf(2, 1);
				if (offset < 0) offset = m_serialBuffer.Count;
				if (offset > 0)
				{
					if (VerboseLog)
						addMessage("OES3", "Removed [0, " + (offset-1) + "] - '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, offset).ToArray()) + "'");
					m_serialBuffer.RemoveRange(0, offset);
					if (m_serialBuffer.Count < 55) return false;
				}
			}
			try
			{
				// The start marker 't' is at 1 and the carriage return at 44, as in OES.
				if (m_serialBuffer[1] == (byte)'t' && m_serialBuffer[44] == 13)
				{
					string tok;
					int tokInt;
					// HScore
					tokInt = 0;
					tok = System.Convert.ToChar(m_serialBuffer[7]).ToString() +
						System.Convert.ToChar(m_serialBuffer[8]).ToString();
					tok = tok.Replace(':', '0');
					tokInt = System.Convert.ToInt16(tok);
					if (this.hscore != tokInt)
					{
						this.hscore = tokInt;
						this.hscoreDirty = true;
						if (VerboseLog)
							addMessage("OES3", "HScore=" + this.hscore);
					}
					// VScore
					tok = System.Convert.ToChar(m_serialBuffer[9]).ToString() +
						System.Convert.ToChar(m_serialBuffer[10]).ToString();
					tok = tok.Replace(':', '0');
					tokInt = System.Convert.ToInt16(tok);
					if (this.vscore != tokInt)
					{
						this.vscore = tokInt;
						this.vscoreDirty = true;
						if (VerboseLog)
							addMessage("OES3", "VScore=" + this.vscore);
					}
					// Period
					if (!periodManual)
					{
						tokInt = m_serialBuffer[6] - 48;
						if (this.period != tokInt)
						{
							this.period = tokInt;
							this.periodDirty = true;
							if (VerboseLog)
								addMessage("OES3", "Period=" + this.period);
						}
					}
					// Shots
					if (!shotsManual)
					{
						// Home shots are at 18-19 and visiting shots at 20-21. A blank ':' digit
						// counts as 0.
						tok = System.Convert.ToChar(m_serialBuffer[18]).ToString() +
							System.Convert.ToChar(m_serialBuffer[19]).ToString();
						tokInt = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.hshots != tokInt)
						{
							this.hshots = tokInt;
							this.hshotsDirty = true;
							if (VerboseLog)
								addMessage("OES3", "HShots=" + this.hshots);
						}
						tok = System.Convert.ToChar(m_serialBuffer[20]).ToString() +
							System.Convert.ToChar(m_serialBuffer[21]).ToString();
						tokInt = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.vshots != tokInt)
						{
							this.vshots = tokInt;
							this.vshotsDirty = true;
							if (VerboseLog)
								addMessage("OES3", "VShots=" + this.vshots);
						}
					}
					// PowerPlays
					Int32 min = 0; Int32 sec = 0;
					// PP H1
					tok = System.Convert.ToChar(m_serialBuffer[22]).ToString() +
						System.Convert.ToChar(m_serialBuffer[23]).ToString();
					if (tok.Trim().Length > 0 && this.ppH1Player != tok)
					{
						this.ppH1Player = tok;
						this.ppH1PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES3", "PPH1Player=" + this.ppH1Player);
					}
					// Penalty slots take 128 off a digit only when it is above 128, as in OES. For
					// example, 0xB2, '0' and '0' give 2:00.
					if (System.Convert.ToChar(m_serialBuffer[24]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[24] > 128 ? m_serialBuffer[24] - 128 : m_serialBuffer[24]).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[25] > 128 ? m_serialBuffer[25] - 128 : m_serialBuffer[25]).ToString() +
							System.Convert.ToChar(m_serialBuffer[26]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppH1Min != min || this.ppH1Sec != sec)
						{
							this.ppH1Min = min; this.ppH1Sec = sec;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("OES3", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH1Min != 0 || this.ppH1Sec != 0)
						{
							this.ppH1Min = 0; this.ppH1Sec = 0;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("OES3", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					// PP H2
					tok = System.Convert.ToChar(m_serialBuffer[27]).ToString() +
						System.Convert.ToChar(m_serialBuffer[28]).ToString();
					if (tok.Trim().Length > 0 && this.ppH2Player != tok)
					{
						this.ppH2Player = tok;
						this.ppH2PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES3", "PPH2Player=" + this.ppH2Player);
					}
					// Slot H2 uses 27-28 for the player, 29 for minutes and 30-31 for seconds.
					if (System.Convert.ToChar(m_serialBuffer[29]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[29] > 128 ? m_serialBuffer[29] - 128 : m_serialBuffer[29]).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[30] > 128 ? m_serialBuffer[30] - 128 : m_serialBuffer[30]).ToString() +
							System.Convert.ToChar(m_serialBuffer[31]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppH2Min != min || this.ppH2Sec != sec)
						{
							this.ppH2Min = min; this.ppH2Sec = sec;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("OES3", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH2Min != 0 || this.ppH2Sec != 0)
						{
							this.ppH2Min = 0; this.ppH2Sec = 0;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("OES3", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					// PP V1
					tok = System.Convert.ToChar(m_serialBuffer[32]).ToString() +
						System.Convert.ToChar(m_serialBuffer[33]).ToString();
					if (tok.Trim().Length > 0 && this.ppV1Player != tok)
					{
						this.ppV1Player = tok;
						this.ppV1PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES3", "PPV1Player=" + this.ppV1Player);
					}
					// Slot V1 uses 32-33 for the player, 34 for minutes and 35-36 for seconds.
					if (System.Convert.ToChar(m_serialBuffer[34]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[34] > 128 ? m_serialBuffer[34] - 128 : m_serialBuffer[34]).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[35] > 128 ? m_serialBuffer[35] - 128 : m_serialBuffer[35]).ToString() +
							System.Convert.ToChar(m_serialBuffer[36]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppV1Min != min || this.ppV1Sec != sec)
						{
							this.ppV1Min = min; this.ppV1Sec = sec;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("OES3", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV1Min != 0 || this.ppV1Sec != 0)
						{
							this.ppV1Min = 0; this.ppV1Sec = 0;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("OES3", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					// PP V2
					tok = System.Convert.ToChar(m_serialBuffer[37]).ToString() +
						System.Convert.ToChar(m_serialBuffer[38]).ToString();
					if (tok.Trim().Length > 0 && this.ppV2Player != tok)
					{
						this.ppV2Player = tok;
						this.ppV2PlayerDirty = true;
						if (VerboseLog)
							addMessage("OES3", "PPV2Player=" + this.ppV2Player);
					}
					// Slot V2 uses 37-38 for the player, 39 for minutes and 40-41 for seconds.
					if (System.Convert.ToChar(m_serialBuffer[39]) != ':')
					{
						tok = System.Convert.ToChar(m_serialBuffer[39] > 128 ? m_serialBuffer[39] - 128 : m_serialBuffer[39]).ToString();
						min = System.Convert.ToInt16(tok);
						tok = System.Convert.ToChar(m_serialBuffer[40] > 128 ? m_serialBuffer[40] - 128 : m_serialBuffer[40]).ToString() +
							System.Convert.ToChar(m_serialBuffer[41]).ToString();
						sec = System.Convert.ToInt16(tok);
						if (this.ppV2Min != min || this.ppV2Sec != sec)
						{
							this.ppV2Min = min; this.ppV2Sec = sec;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("OES3", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV2Min != 0 || this.ppV2Sec != 0)
						{
							this.ppV2Min = 0; this.ppV2Sec = 0;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("OES3", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					// Clock
					Int32 seconds_10 = 0;
					if (System.Convert.ToChar(m_serialBuffer[5]) == ':')	// if there is a :, the tenths of a second are displayed...
					{
						min = 0;
						// Under a minute, seconds come from 2-3 and tenths from byte 4 minus 48
						// and 128. For example, byte 0xB3 (179) gives 3 tenths.
						tok = System.Convert.ToChar(m_serialBuffer[2] > 128 ? m_serialBuffer[2] - 128 : m_serialBuffer[2]).ToString() +
							System.Convert.ToChar(m_serialBuffer[3]).ToString();
						sec = System.Convert.ToInt16(tok.Replace(':', '0'));
						seconds_10 = m_serialBuffer[4] - 48 - 128;
						if (this.minutes != min || this.seconds != sec || (clockResolution10ths && this.seconds10 != seconds_10))
						{
							this.minutes = min;
							this.seconds = sec;
							this.seconds10 = seconds_10;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("OES3", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00")+"."+this.seconds10.ToString("0"));
						}
					}
					else
					{
						// At a minute or more, bytes 3 and 4 have 128 taken off unconditionally,
						// as in OES.
						tok = System.Convert.ToChar(m_serialBuffer[2] > 128 ? m_serialBuffer[2] - 128 : m_serialBuffer[2]).ToString() +
							System.Convert.ToChar(m_serialBuffer[3] - 128).ToString();
						min = System.Convert.ToInt16(tok.Replace(':', '0'));
						tok = System.Convert.ToChar(m_serialBuffer[4]-128).ToString() +
							System.Convert.ToChar(m_serialBuffer[5]).ToString();
						sec = System.Convert.ToInt16(tok.Replace(':', '0'));
						if (this.minutes != min || this.seconds != sec)
						{
							this.minutes = min;
							this.seconds = sec;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("OES3", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00"));
						}
					}
					if (VerboseLog)
						addMessage("OES3", "Done - Clearing '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, 55).ToArray()) + "'");
					// 55 bytes are removed for each accepted frame, matching the length check
					// above.
					m_serialBuffer.RemoveRange(0, 55);
					return true;
				}
			}
			catch (Exception e)
			{
				// Fields already updated before the exception keep their values and flags.
				errMsg = e.Message;
				if (VerboseLog)
					addMessage("OES3", "Error - " + errMsg);
			}
			// Only the start byte goes; the next call realigns past the rest of the refused frame.
			if (m_serialBuffer[0] == 2) m_serialBuffer.RemoveAt(0);
			return false;
		}

		/// <summary>
		/// Reads a 28-byte binary frame after Decode's bit rotation. Byte 0 is 170, bytes 1-2 are
		/// 23 and 2, and byte 27 is 171. The value 255 marks an empty field.
		/// </summary>
		private bool DecodeWhiteway()
		{
			// Nothing is decoded until a whole 28-byte frame is buffered.
			if(m_serialBuffer.Count < 28) return false;

			// Realigns to the next 170. If there is none, the whole buffer is removed.
			if(m_serialBuffer[0] != 170)
			{
				// Skips to the next 170 after index 0, or clears everything when there is none.
				// The length is then checked again.
				int offset = m_serialBuffer.IndexOf(170, 1);
				if (offset < 0) offset = m_serialBuffer.Count;
				if (offset > 0)
				{
					if (VerboseLog)
						addMessage("WW", "Removed [0, " + (offset-1) + "] - '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, offset).ToArray()) + "'");
					m_serialBuffer.RemoveRange(0, offset);
					if (m_serialBuffer.Count < 28) 
						return false;
				}
			}
			try
			{
				// All four marker bytes must match. Otherwise no field is read and the start byte
				// is dropped at the end.
				if (m_serialBuffer[1] == 23 && m_serialBuffer[2] == 2 && m_serialBuffer[27] == 171)
				{
					// Fields are raw byte values, not ASCII. A score byte of 12 means 12, so
					// scores range from 0 to 255 and are stored without any check.
					int tokInt;
					// HScore
					if (this.hscore != m_serialBuffer[6])
					{
						this.hscore = m_serialBuffer[6];
						this.hscoreDirty = true;
						if (VerboseLog)
							addMessage("WW", "HScore=" + this.hscore);
					}
					// VScore
					if (this.vscore != m_serialBuffer[7])
					{
						this.vscore = m_serialBuffer[7];
						this.vscoreDirty = true;
						if (VerboseLog)
							addMessage("WW", "VScore=" + this.vscore);
					}
					// Period
					if (!periodManual)
					{
						// Both 255 and 0 are stored as period 1, so an empty period field never
						// leaves period at 0.
						tokInt = m_serialBuffer[8];
						if (tokInt == 255 || tokInt == 0)
							tokInt = 1;
						if (this.period != tokInt)
						{
							this.period = tokInt;
							this.periodDirty = true;
							if (VerboseLog)
								addMessage("WW", "Period=" + this.period);
						}
					}
					// Shots
					if (!shotsManual)
					{
						// Home shots are at 9 and visiting shots at 10. The value 255 is stored as
						// 0.
						tokInt = m_serialBuffer[9];		// HShots
						if (tokInt == 255)
							{ tokInt = 0; }
						if (this.hshots != tokInt)
						{
							this.hshots = tokInt;
							this.hshotsDirty = true;
							if (VerboseLog)
								addMessage("WW", "HShots=" + this.hshots);
						}
						tokInt = m_serialBuffer[10];	// VShots
						if (tokInt == 255)
							{ tokInt = 0; }
						if (this.vshots != tokInt)
						{
							this.vshots = tokInt;
							this.vshotsDirty = true;
							if (VerboseLog)
								addMessage("WW", "VShots=" + this.vshots);
						}
					}
					// PowerPlays
					int min = 0; int sec = 0;
					// PP H1
					if (m_serialBuffer[11] != 255)
					{
						// A player byte of 255 keeps the previous player. Any other value is
						// stored as decimal text, so byte 17 becomes "17".
						int player = m_serialBuffer[11];
						if (String.Compare(ppH1Player, player.ToString()) != 0)
						{
							ppH1Player = player.ToString();
							ppH1PlayerDirty = true;
							if (VerboseLog)
								addMessage("WW", "PPH1Player="+this.ppH1Player);
						}
					}
					// Minutes are at 12 and seconds at 13. When both are 255, the slot is cleared
					// to 0:00. When only the minutes are 255, they count as 0, so 255 and 45 give
					// 0:45.
					if (m_serialBuffer[12] != 255 || m_serialBuffer[13] != 255)
					{
						if (m_serialBuffer[12] == 255)
							min = 0;
						else
							min = m_serialBuffer[12];
						sec = m_serialBuffer[13];
						if (this.ppH1Min != min || this.ppH1Sec != sec)
						{
							this.ppH1Min = min; this.ppH1Sec = sec;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("WW", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH1Min != 0 || this.ppH1Sec != 0)
						{
							this.ppH1Min = 0; this.ppH1Sec = 0;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("WW", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					// PP H2
					if (m_serialBuffer[14] != 255)
					{
						// Slot H2 uses 14 for the player, 15 for minutes and 16 for seconds, with
						// the same 255 rules as H1.
						int player = m_serialBuffer[14];
						if (String.Compare(ppH2Player, player.ToString()) != 0)
						{
							ppH2Player = player.ToString();
							ppH2PlayerDirty = true;
							if (VerboseLog)
								addMessage("WW", "PPH2Player="+this.ppH2Player);
						}
					}
					if (m_serialBuffer[15] != 255 || m_serialBuffer[16] != 255)
					{
						if (m_serialBuffer[15] == 255)
							min = 0;
						else
							min = m_serialBuffer[15];
						sec = m_serialBuffer[16];
						if (this.ppH2Min != min || this.ppH2Sec != sec)
						{
							this.ppH2Min = min; this.ppH2Sec = sec;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("WW", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH2Min != 0 || this.ppH2Sec != 0)
						{
							this.ppH2Min = 0; this.ppH2Sec = 0;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("WW", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					// PP V1
					if (m_serialBuffer[17] != 255)
					{
						// Slot V1 uses 17 for the player, 18 for minutes and 19 for seconds.
						int player = m_serialBuffer[17];
						if (String.Compare(ppV1Player, player.ToString()) != 0)
						{
							ppV1Player = player.ToString();
							ppV1PlayerDirty = true;
							if (VerboseLog)
								addMessage("WW", "PPV1Player="+this.ppV1Player);
						}
					}
					if (m_serialBuffer[18] != 255 || m_serialBuffer[19] != 255)
					{
						if (m_serialBuffer[18] == 255)
							min = 0;
						else
							min = m_serialBuffer[18];
						sec = m_serialBuffer[19];
						if (this.ppV1Min != min || this.ppV1Sec != sec)
						{
							this.ppV1Min = min; this.ppV1Sec = sec;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("WW", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV1Min != 0 || this.ppV1Sec != 0)
						{
							this.ppV1Min = 0; this.ppV1Sec = 0;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("WW", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					// PP V2
					if (m_serialBuffer[20] != 255)
					{
						// Slot V2 uses 20 for the player, 21 for minutes and 22 for seconds.
						int player = m_serialBuffer[20];
						if (String.Compare(ppV2Player, player.ToString()) != 0)
						{
							ppV2Player = player.ToString();
							ppV2PlayerDirty = true;
							if (VerboseLog)
								addMessage("WW", "PPV2Player="+this.ppV2Player);
						}
					}
					if (m_serialBuffer[21] != 255 || m_serialBuffer[22] != 255)
					{
						if (m_serialBuffer[21] == 255)
							min = 0;
						else
							min = m_serialBuffer[21];
						sec = m_serialBuffer[22];
						if (this.ppV2Min != min || this.ppV2Sec != sec)
						{
							this.ppV2Min = min; this.ppV2Sec = sec;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("WW", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV2Min != 0 || this.ppV2Sec != 0)
						{
							this.ppV2Min = 0; this.ppV2Sec = 0;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("WW", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					// Clock
					int secondsTenths = 0;
					// Minutes are at 3 and seconds at 4. Tenths, at 5, are read only when minutes
					// is 0. For example, 0, 45 and 7 give 0:45.7.
					min = m_serialBuffer[3];
					sec = m_serialBuffer[4];		
					if (min == 0)
					{
						// decode seconds and tenths of a second...
						secondsTenths = m_serialBuffer[5];
						if (this.minutes != min || this.seconds != sec || (clockResolution10ths && this.seconds10 != secondsTenths))
						{
							this.minutes = min;
							this.seconds = sec;
							this.seconds10 = secondsTenths;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("WW", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00")+"."+this.seconds10.ToString("0"));
							
						}
					}
					else
					{
						// At a minute or more, seconds10 is neither read nor changed.
						if (this.minutes != min || this.seconds != sec)
						{
							this.minutes = min;
							this.seconds = sec;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("WW", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00"));
						}
					}
					if (VerboseLog)
						addMessage("WW", "Done - Clearing '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, 28).ToArray()) + "'");
					// Removal happens only after every field has been read.
					m_serialBuffer.RemoveRange(0, 28);
					return true;
				}
			}
			catch (Exception e)
			{
				// Fields already updated before the exception keep their values and flags.
				errMsg = e.Message;
				if (VerboseLog)
					addMessage("WW", "Error - " + errMsg);
			}
			// Dropping only the start byte lets the next call's realignment skip the rest of the
			// refused frame.
			if (m_serialBuffer[0] == 170) m_serialBuffer.RemoveAt(0);
			return false;
		}

		/// <summary>
		/// Uses the same 28-byte frame, markers and clock as DecodeWhiteway, but with the home and
		/// visiting fields swapped. Scores, shots and both pairs of penalty slots are read from the
		/// other team's positions.
		/// </summary>
		private bool DecodeWhitewayDetroit()
		{
			// The frame-length and realignment rules match DecodeWhiteway.
			if(m_serialBuffer.Count < 28) return false;

			if(m_serialBuffer[0] != 170)
			{
				int offset = m_serialBuffer.IndexOf(170, 1);
				if (offset < 0) offset = m_serialBuffer.Count;
				if (offset > 0)
				{
					if (VerboseLog)
						addMessage("WWDET", "Removed [0, " + (offset-1) + "] - '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, offset).ToArray()) + "'");
					m_serialBuffer.RemoveRange(0, offset);
					if (m_serialBuffer.Count < 28) 
						return false;
				}
			}
			try
			{
				// The marker check is the same as DecodeWhiteway.
				if (m_serialBuffer[1] == 23 && m_serialBuffer[2] == 2 && m_serialBuffer[27] == 171)
				{
					// vis = flr; hom = sen

					int tokInt;
					// HScore
					if (this.hscore != m_serialBuffer[7])	// vsr to hom
					{
						// The home score comes from byte 7 and the visiting score from byte 6, the
						// reverse of DecodeWhiteway.
						this.hscore = m_serialBuffer[7];
						this.hscoreDirty = true;
						if (VerboseLog)
							addMessage("WWDET", "HScore=" + this.hscore);
					}
					// VScore
					if (this.vscore != m_serialBuffer[6])	// Reversed flr to hom
					{
						this.vscore = m_serialBuffer[6];
						this.vscoreDirty = true;
						if (VerboseLog)
							addMessage("WWDET", "VScore=" + this.vscore);
					}
					// Period
					if (!periodManual)
					{
						// Both 255 and 0 become period 1, as in DecodeWhiteway.
						tokInt = m_serialBuffer[8];
						if (tokInt == 255 || tokInt == 0)
							tokInt = 1;
						if (this.period != tokInt)
						{
							this.period = tokInt;
							this.periodDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "Period=" + this.period);
						}
					}
					// Shots
					if (!shotsManual)
					{
						// Home shots come from 10 and visiting shots from 9. The value 255 is
						// stored as 0.
						tokInt = m_serialBuffer[10];		// HShots
						if (tokInt == 255)
							{ tokInt = 0; }
						if (this.hshots != tokInt)
						{
							this.hshots = tokInt;
							this.hshotsDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "HShots=" + this.hshots);
						}
						tokInt = m_serialBuffer[9];	// VShots
						if (tokInt == 255)
							{ tokInt = 0; }
						if (this.vshots != tokInt)
						{
							this.vshots = tokInt;
							this.vshotsDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "VShots=" + this.vshots);
						}
					}
					// PowerPlays
					int min = 0; int sec = 0;
					// PP H1
					if (m_serialBuffer[17] != 255)
					{
						// Home slot H1 is read from 17-19, the bytes DecodeWhiteway uses for V1.
						int player = m_serialBuffer[17];
						if (String.Compare(ppH1Player, player.ToString()) != 0)
						{
							ppH1Player = player.ToString();
							ppH1PlayerDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPH1Player="+this.ppH1Player);
						}
					}
					if (m_serialBuffer[18] != 255 || m_serialBuffer[19] != 255)
					{
						if (m_serialBuffer[18] == 255)
							min = 0;
						else
							min = m_serialBuffer[18];
						sec = m_serialBuffer[19];
						if (this.ppH1Min != min || this.ppH1Sec != sec)
						{
							this.ppH1Min = min; this.ppH1Sec = sec;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH1Min != 0 || this.ppH1Sec != 0)
						{
							this.ppH1Min = 0; this.ppH1Sec = 0;
							this.ppH1Dirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPH1=" + this.ppH1Min.ToString("00") + ":" + this.ppH1Sec.ToString("00"));
						}
					}
					// PP H2
					if (m_serialBuffer[20] != 255)
					{
						// Home slot H2 is read from 20-22, the bytes DecodeWhiteway uses for V2.
						int player = m_serialBuffer[20];
						if (String.Compare(ppH2Player, player.ToString()) != 0)
						{
							ppH2Player = player.ToString();
							ppH2PlayerDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPH2Player="+this.ppH2Player);
						}
					}
					if (m_serialBuffer[21] != 255 || m_serialBuffer[22] != 255)
					{
						if (m_serialBuffer[21] == 255)
							min = 0;
						else
							min = m_serialBuffer[21];
						sec = m_serialBuffer[22];
						if (this.ppH2Min != min || this.ppH2Sec != sec)
						{
							this.ppH2Min = min; this.ppH2Sec = sec;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppH2Min != 0 || this.ppH2Sec != 0)
						{
							this.ppH2Min = 0; this.ppH2Sec = 0;
							this.ppH2Dirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPH2=" + this.ppH2Min.ToString("00") + ":" + this.ppH2Sec.ToString("00"));
						}
					}
					// PP V1
					if (m_serialBuffer[11] != 255)
					{
						// Visiting slot V1 is read from 11-13, the bytes DecodeWhiteway uses for
						// H1.
						int player = m_serialBuffer[11];
						if (String.Compare(ppV1Player, player.ToString()) != 0)
						{
							ppV1Player = player.ToString();
							ppV1PlayerDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPV1Player="+this.ppV1Player);
						}
					}
					if (m_serialBuffer[12] != 255 || m_serialBuffer[13] != 255)
					{
						if (m_serialBuffer[12] == 255)
							min = 0;
						else
							min = m_serialBuffer[12];
						sec = m_serialBuffer[13];
						if (this.ppV1Min != min || this.ppV1Sec != sec)
						{
							this.ppV1Min = min; this.ppV1Sec = sec;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV1Min != 0 || this.ppV1Sec != 0)
						{
							this.ppV1Min = 0; this.ppV1Sec = 0;
							this.ppV1Dirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPV1=" + this.ppV1Min.ToString("00") + ":" + this.ppV1Sec.ToString("00"));
						}
					}
					// PP V2
					if (m_serialBuffer[14] != 255)
					{
						// Visiting slot V2 is read from 14-16, the bytes DecodeWhiteway uses for
						// H2.
						int player = m_serialBuffer[14];
						if (String.Compare(ppV2Player, player.ToString()) != 0)
						{
							ppV2Player = player.ToString();
							ppV2PlayerDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPV2Player="+this.ppV2Player);
						}
					}
					if (m_serialBuffer[15] != 255 || m_serialBuffer[16] != 255)
					{
						if (m_serialBuffer[15] == 255)
							min = 0;
						else
							min = m_serialBuffer[15];
						sec = m_serialBuffer[16];
						if (this.ppV2Min != min || this.ppV2Sec != sec)
						{
							this.ppV2Min = min; this.ppV2Sec = sec;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					else
					{
						if (this.ppV2Min != 0 || this.ppV2Sec != 0)
						{
							this.ppV2Min = 0; this.ppV2Sec = 0;
							this.ppV2Dirty = true;
							if (VerboseLog)
								addMessage("WWDET", "PPV2=" + this.ppV2Min.ToString("00") + ":" + this.ppV2Sec.ToString("00"));
						}
					}
					// Clock
					int secondsTenths = 0;
					// The clock is not swapped: minutes are at 3, seconds at 4, and tenths at 5
					// when minutes is 0.
					min = m_serialBuffer[3];
					sec = m_serialBuffer[4];		
					if (min == 0)
					{
						// decode seconds and tenths of a second...
						secondsTenths = m_serialBuffer[5];
						if (this.minutes != min || this.seconds != sec || (clockResolution10ths && this.seconds10 != secondsTenths))
						{
							this.minutes = min;
							this.seconds = sec;
							this.seconds10 = secondsTenths;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00")+"."+this.seconds10.ToString("0"));
							
						}
					}
					else
					{
						if (this.minutes != min || this.seconds != sec)
						{
							this.minutes = min;
							this.seconds = sec;
							this.clockDirty = true;
							if (VerboseLog)
								addMessage("WWDET", "Clock=" + this.minutes.ToString("00") + ":" + this.seconds.ToString("00"));
						}
					}
					if (VerboseLog)
						addMessage("WWDET", "Done - Clearing '" + System.Text.Encoding.UTF8.GetString(m_serialBuffer.GetRange(0, 28).ToArray()) + "'");
					// Only this one 28-byte frame is consumed; the bytes after it stay buffered.
					m_serialBuffer.RemoveRange(0, 28);
					return true;
				}
			}
			catch (Exception e)
			{
				// Fields already updated before the exception keep their values and flags.
				errMsg = e.Message;
				if (VerboseLog)
					addMessage("WWDET", "Error - " + errMsg);
			}
			// The rest of the refused frame is skipped by the next call's realignment to the
			// following 170.
			if (m_serialBuffer[0] == 170) m_serialBuffer.RemoveAt(0);
			return false;
		}
	}
}
