/*
 * Loads StageData.Stagedatas and checks that there are two stages, each stage's yukkuri types in
 * order, and the place of the second entry in the first stage.
 */
using CaliforniaRoll.Def;
using Xunit;

namespace CaliforniaRoll.Tests
{
    public class StageDataTests
    {
        [Fact]
        public void StagesLoadInFileOrderWithTheirTypesInAnyCase()
        {
            var stages = StageData.Stagedatas;
            Assert.Equal(2, stages.Count);
            Assert.Equal(new[] { YukkuriType.reimu, YukkuriType.marisa }, stages[0].data.ConvertAll(d => d.type));
            Assert.Equal(YukkuriType.dosmarisa, stages[1].data[0].type);
            Assert.Equal((200.0, 440.0), (stages[0].data[1].x, stages[0].data[1].y));
        }
    }
}
