using System;
using System.Collections;
using com.prideren.omne.om;

namespace com.prideren.omne.ose
{
	/*****************************************************************
	 + Class          :    OMFrame
	 * Description    :    One unit on the wire: its kind, an id (the
	 *                     request id of a request and its replies, the
	 *                     watch id of a watch), a "more replies follow"
	 *                     flag and the messages it carries
	 +*****************************************************************/
	public class OMFrame : OMPrimal
	{
		public const byte KIND_HELLO        = 1; // client: [device message]
		public const byte KIND_REQUEST      = 2; // client: id, [request message]
		public const byte KIND_REPLY        = 3; // server: id, [code message, rows...]
		public const byte KIND_PUSH         = 4; // server: [message]
		public const byte KIND_WATCH_ADD    = 5; // client: id, [filter message]
		public const byte KIND_WATCH_REMOVE = 6; // client: id
		public const byte KIND_HEARTBEAT    = 7; // both ways

		private byte   PRI_bKind;
		private long   PRI_lId;
		private bool   PRI_bMore;
		private OMNM[] PRI_aoMsgs;

		public OMFrame(byte bKind, long lId, bool bMore, params OMNM[] aoMsgs)
		{
			PRI_bKind = bKind;
			PRI_lId = lId;
			PRI_bMore = bMore;
			PRI_aoMsgs = aoMsgs ?? new OMNM[0];
		}

		public static OMFrame OMrequest(long lRqId, OMNM oRqMsg)
		{
			return new OMFrame(KIND_REQUEST, lRqId, false, oRqMsg);
		}

		/*****************************************************************
		 + Function    :    OMreply
		 * Description : A reply to request lRqId; bMore tells the client
		 *               that further replies to it will follow
		 +*****************************************************************/
		public static OMFrame OMreply(long lRqId, OMResponse oRp, bool bMore)
		{
			OMNM[] aoMsgs = new OMNM[oRp.OMgetRpMsgs().Count + 1];
			aoMsgs[0] = oRp.OMgetRpCodeMsg();
			oRp.OMgetRpMsgs().CopyTo(aoMsgs, 1);
			return new OMFrame(KIND_REPLY, lRqId, bMore, aoMsgs);
		}

		public static OMFrame OMpush(OMNM oMsg)
		{
			return new OMFrame(KIND_PUSH, 0, false, oMsg);
		}

		public byte OMgetKind()
		{
			return PRI_bKind;
		}

		public long OMgetId()
		{
			return PRI_lId;
		}

		public bool OMgetMore()
		{
			return PRI_bMore;
		}

		public OMNM[] OMgetMsgs()
		{
			return PRI_aoMsgs;
		}

		/*****************************************************************
		 + Function    :    OMgetResponse
		 * Description : The reply carried by a KIND_REPLY frame
		 +*****************************************************************/
		public OMResponse OMgetResponse()
		{
			if (PRI_bKind != KIND_REPLY || PRI_aoMsgs.Length == 0)
				throw OMErrors.OMcreate(1007, this, "OMgetResponse");
			ArrayList alRows = new ArrayList();
			for (int i = 1; i < PRI_aoMsgs.Length; i++)
				alRows.Add(PRI_aoMsgs[i]);
			return new OMResponse(PRI_aoMsgs[0], alRows);
		}

		public override String ToString()
		{
			return "frame " + PRI_bKind + " #" + PRI_lId + (PRI_bMore ? "+" : "") + " (" + PRI_aoMsgs.Length + " msgs)";
		}
	}
}
