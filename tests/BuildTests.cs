using Xunit;

namespace Elsewhere.Tests
{
	public class HostTests
	{
		[Fact]
		public void HostRuns()
		{
			Assert.Equal(0, Elsewhere.Host.Program.Main(new string[0]));
		}
	}
}
