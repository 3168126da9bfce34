using data;
using main;
using Xunit;

namespace Game.Tests
{
	// One line of a table, parsed by its class's constructor, as the boot reads record 0.
	public class TableTests
	{
		[Fact]
		public void ChipLineGivesTheFieldsOfTheChipsLayout() {
			string line = string.Join("\t", new string[] {
				"64", "Stable", "", "stable", "1", "0", "0", "0", "0", "0", "0", "1000", "0", "", "",
				"2", "2", "", "0", "", "", "0", "0", "1", "4", "0", "0", "0", "0", "5,9&1,3&2,2", "0", "", "",
				"10", "20", "3000", "50", "100", "4", "1,2", "", "", "", "1", "-"});
			ChipModel chip = new ChipModel(7, line);
			Assert.Equal(64, chip.id_);
			Assert.Equal("Stable", chip.name_);
			Assert.Equal("Stable", chip.omit_);
			Assert.Equal(ChipModel.TYPE_HOUSE, chip.type_);
			Assert.Equal(2, chip.sizeWidth_);
			Assert.Equal(4, chip.users_);
			Assert.Equal(11, chip.cost1_);
			Assert.Equal(21, chip.cost2_);
			Assert.Equal(3000, chip.price_);
			Assert.Equal(new int[] {1, 2}, chip.data_);
			Assert.True(chip.Check(ChipModel.FLAG_INIT));
			Assert.True(chip.Check(ChipModel.FLAG_BUILDING));
		}

		[Fact]
		public void HorseLineGivesTheFieldsOfTheHorsesLayout() {
			string line = "Kaze\t1\t2\t10\t10\t3\t1\t-1\t-1\t4\t-1\t1\t1,0,1,0\t-1\t-1\t0\t0,2&1,5&-1,0&-1,0&-1,0&-1,0\t1\t"
				+ "100,100&0,100&200,400&210,410&220,420&230,430&100,300&100,300&100,300&100,300&50,100&50,100&0,100&100,130&90,130&2,9"
				+ "\t\t2\t1000\tfast\t5\t-";
			AppData app = AppData.GetInstance();
			app.entryData_ = new EntryData[0];
			app.tripleCrownData_ = new TripleCrownData[0];
			HorseData horse = new HorseData(0, line);
			Assert.Equal("Kaze", horse.name_);
			Assert.Equal(HorseData.GENDER_FEMALE, horse.gender_);
			Assert.Equal(3, horse.color_);
			Assert.Equal(new bool[] {true, false, true, false}, horse.legMarks_);
			Assert.Equal(new int[] {1, 5}, horse.genealogy_[1]);
			Assert.Equal(16, horse.status_.Length);
			Assert.Equal(210, horse.status_[HorseData.STATUS_SPEED]);
			Assert.Equal(410, horse.statusMax_[HorseData.STATUS_SPEED]);
			Assert.Equal(2, horse.status_[HorseData.STATUS_MEMORY]);
			Assert.Empty(horse.nativeAbilities_);
			Assert.Equal(2, horse.legType_);
			Assert.Equal(1000, horse.price_);
			Assert.Equal("fast", horse.explain_);
			Assert.True(horse.Check(HorseData.FLAG_INIT_FIND) && horse.Check(HorseData.FLAG_BLOOD));
		}
	}
}
