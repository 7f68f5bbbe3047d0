using Xunit;
public class smoke { [Fact] public void t() { Assert.True(true); } }
