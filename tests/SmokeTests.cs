using Xunit;

public class SmokeTests
{
	[Fact]
	public void LogoGoesToTitle()
	{
		Play.Start(Scenes.Logo);
		Play.Do("wait 3.1");
		Assert.True(Play.Logged("scene: 01_Title"));
	}
}
