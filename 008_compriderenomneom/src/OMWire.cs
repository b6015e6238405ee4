using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using com.prideren.omne.om;

namespace com.prideren.omne.ose
{
	/*****************************************************************
	 + Class          :    OMWire
	 * Description    :    Reads and writes frames on a stream.
	 *                     Frame   : int32 length, then that many bytes:
	 *                               byte flags (1 = rest deflated), then
	 *                               byte kind, int64 id, byte more,
	 *                               int32 message count, messages
	 *                     Message : string name, int32 value count, and
	 *                               per value int32 field id, byte type
	 *                               ('S' string, 'B' bytes, 'N' null)
	 *                               and the data ('B': int32 length and
	 *                               the bytes)
	 *                     String  : int32 byte length, UTF-8 bytes
	 *                     All integers little-endian.
	 +*****************************************************************/
	public static class OMWire
	{
		public const int MAX_FRAME_LEN = 64 * 1024 * 1024;

		private const byte FLAG_DEFLATED = 1;

		/*****************************************************************
		 + Function    :    OMwrite
		 * Description : Writes one frame with a single Write call, so
		 *               that writers holding one lock never interleave
		 +*****************************************************************/
		public static void OMwrite(Stream oStream, OMFrame oFrame, bool bCompress)
		{
			byte[] abFrame = OMencode(oFrame, bCompress);
			oStream.Write(abFrame, 0, abFrame.Length);
			oStream.Flush();
		}

		/*****************************************************************
		 + Function    :    OMread
		 * Description : Reads one frame; null when the stream ends
		 *               before a new frame begins
		 +*****************************************************************/
		public static OMFrame OMread(Stream oStream)
		{
			byte[] abLen = new byte[4];
			if (!PRI_readFully(oStream, abLen, true))
				return null;
			int iLen = BitConverter.ToInt32(PRI_le(abLen), 0);
			if (iLen < 1 || iLen > MAX_FRAME_LEN)
				throw OMErrors.OMcreate(1005, "OMWire", "OMread");
			byte[] abPayload = new byte[iLen];
			PRI_readFully(oStream, abPayload, false);
			return OMdecode(abPayload);
		}

		public static byte[] OMencode(OMFrame oFrame, bool bCompress)
		{
			MemoryStream oBody = new MemoryStream();
			BinaryWriter oWr = new BinaryWriter(oBody);
			oWr.Write(oFrame.OMgetKind());
			oWr.Write(oFrame.OMgetId());
			oWr.Write(oFrame.OMgetMore() ? (byte)1 : (byte)0);
			oWr.Write(oFrame.OMgetMsgs().Length);
			foreach (OMNM oMsg in oFrame.OMgetMsgs())
				PRI_writeMsg(oWr, oMsg);
			oWr.Flush();

			byte[] abBody = oBody.ToArray();
			if (bCompress)
			{
				MemoryStream oZipped = new MemoryStream();
				using (DeflateStream oZip = new DeflateStream(oZipped, CompressionMode.Compress, true))
					oZip.Write(abBody, 0, abBody.Length);
				abBody = oZipped.ToArray();
			}

			MemoryStream oOut = new MemoryStream(abBody.Length + 5);
			BinaryWriter oFrameWr = new BinaryWriter(oOut);
			oFrameWr.Write(abBody.Length + 1);
			oFrameWr.Write(bCompress ? FLAG_DEFLATED : (byte)0);
			oFrameWr.Write(abBody);
			oFrameWr.Flush();
			return oOut.ToArray();
		}

		/*****************************************************************
		 + Function    :    OMdecode
		 * Description : The frame in a payload (what follows the length)
		 +*****************************************************************/
		public static OMFrame OMdecode(byte[] abPayload)
		{
			try
			{
				Stream oBody = new MemoryStream(abPayload, 1, abPayload.Length - 1);
				if ((abPayload[0] & FLAG_DEFLATED) != 0)
					oBody = new DeflateStream(oBody, CompressionMode.Decompress);
				BinaryReader oRd = new BinaryReader(oBody);
				byte bKind = oRd.ReadByte();
				long lId = oRd.ReadInt64();
				bool bMore = oRd.ReadByte() != 0;
				int iMsgs = oRd.ReadInt32();
				if (iMsgs < 0 || iMsgs > MAX_FRAME_LEN)
					throw new InvalidDataException("message count " + iMsgs);
				OMNM[] aoMsgs = new OMNM[iMsgs];
				for (int i = 0; i < iMsgs; i++)
					aoMsgs[i] = PRI_readMsg(oRd);
				return new OMFrame(bKind, lId, bMore, aoMsgs);
			}
			catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is ArgumentException)
			{
				OMException oEx = OMErrors.OMcreate(1007, "OMWire", "OMdecode");
				oEx.OMaddErrorText("\nCause     : " + ex.Message);
				throw oEx;
			}
		}

		private static void PRI_writeMsg(BinaryWriter oWr, OMNM oMsg)
		{
			int iCount = 0;
			foreach (object oId in oMsg.OMgetFieldList())
				iCount += oMsg.OMgetFieldCount((int)oId);
			PRI_writeString(oWr, oMsg.OMgetName());
			oWr.Write(iCount);
			foreach (object oId in oMsg.OMgetFieldList())
			{
				int iFieldId = (int)oId;
				for (int i = 0, n = oMsg.OMgetFieldCount(iFieldId); i < n; i++)
				{
					OMField oField = oMsg.OMgetData(iFieldId, i);
					oWr.Write(iFieldId);
					if (oField.OMisBytes())
					{
						oWr.Write((byte)'B');
						oWr.Write(oField.OMgetData().Length);
						oWr.Write(oField.OMgetData());
					}
					else if (oField.OMgetDataString() == null)
					{
						oWr.Write((byte)'N');
					}
					else
					{
						oWr.Write((byte)'S');
						PRI_writeString(oWr, oField.OMgetDataString());
					}
				}
			}
		}

		private static OMNM PRI_readMsg(BinaryReader oRd)
		{
			OMNM oMsg = new OMNM(PRI_readString(oRd));
			int iCount = oRd.ReadInt32();
			for (int i = 0; i < iCount; i++)
			{
				int iFieldId = oRd.ReadInt32();
				byte bType = oRd.ReadByte();
				switch (bType)
				{
					case (byte)'S':
						oMsg.OMaddData(iFieldId, PRI_readString(oRd));
						break;
					case (byte)'B':
						oMsg.OMaddData(iFieldId, PRI_readBytes(oRd));
						break;
					case (byte)'N':
						oMsg.OMaddData(iFieldId, (String)null);
						break;
					default:
						throw new InvalidDataException("value type " + bType);
				}
			}
			return oMsg;
		}

		private static void PRI_writeString(BinaryWriter oWr, String sStr)
		{
			byte[] abStr = Encoding.UTF8.GetBytes(sStr ?? "");
			oWr.Write(abStr.Length);
			oWr.Write(abStr);
		}

		private static String PRI_readString(BinaryReader oRd)
		{
			return Encoding.UTF8.GetString(PRI_readBytes(oRd));
		}

		private static byte[] PRI_readBytes(BinaryReader oRd)
		{
			int iLen = oRd.ReadInt32();
			if (iLen < 0 || iLen > MAX_FRAME_LEN)
				throw new InvalidDataException("length " + iLen);
			byte[] abData = oRd.ReadBytes(iLen);
			if (abData.Length != iLen)
				throw new EndOfStreamException();
			return abData;
		}

		private static bool PRI_readFully(Stream oStream, byte[] abBuf, bool bEofAllowed)
		{
			int iRead = 0;
			while (iRead < abBuf.Length)
			{
				int n = oStream.Read(abBuf, iRead, abBuf.Length - iRead);
				if (n <= 0)
				{
					if (iRead == 0 && bEofAllowed)
						return false;
					throw OMErrors.OMcreate(1001, "OMWire", "OMread");
				}
				iRead += n;
			}
			return true;
		}

		private static byte[] PRI_le(byte[] abBuf)
		{
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(abBuf);
			return abBuf;
		}
	}
}
