/*
 * Checks two codecs: a DES round trip of a stored password, which gives the text back only under
 * its own key, and a frame of length-prefixed UTF-8 strings read back as a key-to-value table.
 * Test parallelization is off for the assembly, since the tests share one process's static game
 * state.
 */
using System.Collections;
using System.Linq;
using System.Text;
using Xunit;
using Zalretec;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// the saved login (GameCenter.LoginUser / GetPrefsSettings) and the socket framing rest on these
public class CodecTests
{
	[Fact]
	public void StoredPasswordSurvivesTheDesRoundTripOnlyWithItsKey()
	{
		string stored = EncryptTool.DesEncrypt("密碼pass123", "Fish3DLocalKey");

		Assert.NotEqual("密碼pass123", stored);
		Assert.Equal("密碼pass123", EncryptTool.DesDecrypt(stored, "Fish3DLocalKey"));
		Assert.NotEqual("密碼pass123", EncryptTool.DesDecrypt(stored, "OtherKeyXX"));
	}

	[Fact]
	public void FramedMessageDecodesToItsKeysAndValues()
	{
		byte[] frame = new[] { "type", "check_token", "nickname", "漁夫" }
			.SelectMany(s => { byte[] b = Encoding.UTF8.GetBytes(s); return Base.ToByte(b.Length).Concat(b); }).ToArray();

		Hashtable hash;
		Assert.True(Base.BuildHashTable(frame, out hash));
		Assert.Equal("check_token", hash["type"]);
		Assert.Equal("漁夫", hash["nickname"]);
		Assert.Equal(300, Base.GetInt(Base.ToByte(300)));
	}
}
