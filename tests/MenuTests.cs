using Example;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		[Fact]
		public void TitleStartsLevelSelect()
		{
			Runner game = Play.Start();
			string shown = game.Do("tap 600 400");
			Assert.Contains("> load Levels", shown);
			Assert.Contains("scenario0 @ 0,0 800x480", shown);
		}
	}
}
