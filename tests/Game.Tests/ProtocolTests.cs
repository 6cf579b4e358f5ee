using Server.Protocal;
using Xunit;

// The wire protocol the game server link rests on (Server/Protocal).
public class ProtocolTests
{
	[Fact]
	public void UnCompressExpandsOnlyHashPackets()
	{
		Assert.Equal("{\"SIG\":\"SR\",\"1\":{\"d\":\"12,3~4\"}}", JZip.unCompress("#12,3~4"));
		Assert.Equal("{\"SIG\":\"t_1\"}", JZip.unCompress("{\"SIG\":\"t_1\"}"));
	}
}
