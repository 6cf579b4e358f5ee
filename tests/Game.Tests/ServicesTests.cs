/*
 * Checks two helpers: Base_exp.Cost splitting a cost string into items, and ServerCmd framing a
 * message that JsonCoder reads back, including when two frames arrive split across two reads.
 */
using LitJson;
using Server.API;
using Server.Net;
using Server.Protocal;
using Xunit;

// The project's own helpers, seen through the game's code that calls them.
public class ServicesTests
{
	[Fact]
	public void BaseExpCostSplitsOnBarAndDropsEmptyItems()
	{
		// The trailing bar leaves an empty item and the second item has spaces around it; the
		// asserts expect two items with the spaces gone.
		Base_exp exp = new Base_exp { cost = "i_1000:5| i_1001:2 |" };
		Assert.Equal(2, exp.Cost.Count);
		Assert.Equal("i_1000:5", exp.Cost[0]);
		Assert.Equal("i_1001:2", exp.Cost[1]);
	}

	[Fact]
	public void ServerCmdFrameIsReadBackByJsonCoder()
	{
		JsonData msg = new JsonData();
		msg["A"] = "Main.test";
		msg["P"] = "{\"uid\":\"é1\"}";
		byte[] frame = ServerCmd.GetByteArray(msg);
		Assert.Equal(new byte[] { 0, 0, 0, 10 }, frame[0..4]);
		// Bytes 4–7 hold the body length big-endian, so the header is eight bytes.
		Assert.Equal(frame.Length - 8, (frame[4] << 24) | (frame[5] << 16) | (frame[6] << 8) | frame[7]);

		// Two frames split at an odd place, as a socket may deliver them.
		byte[] two = new byte[frame.Length * 2];
		frame.CopyTo(two, 0);
		frame.CopyTo(two, frame.Length);
		JsonCoder coder = new JsonCoder();
		MsgQueue<JsonData> queue = new MsgQueue<JsonData>();
		// The cut lands five bytes into the second frame's eight-byte header, so the decoder must
		// keep a partial header between calls.
		int cut = frame.Length + 5;
		coder.ByteDecoder(two[..cut], cut, queue);
		coder.ByteDecoder(two[cut..], two.Length - cut, queue);

		Assert.Equal(2, queue.size);
		for (int i = 0; i < 2; i++)
		{
			JsonData back = queue.Dequeue();
			Assert.Equal("Main.test", (string)back["A"]);
			Assert.Equal("{\"uid\":\"é1\"}", (string)back["P"]);
		}
	}
}
