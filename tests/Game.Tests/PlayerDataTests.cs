using System.Collections.Generic;
using System.Reflection;
using LitJson;
using Xunit;

// The player's heroes (User_pet) as the program's own reply handling (SocketController.before) stores them
// in DataPort.pet.
public class PlayerDataTests
{
	// PetPort keeps only heroes whose base_pet row is shown (isshow = 1); these are the rows it caches from the
	// table. 1001 is a main role (BaseIDSet.MAIN_ROLE), 2001 a hero.
	static void GiveBasePets(params int[] ids)
	{
		var rows = new List<Base_pet>();
		foreach (int id in ids)
			rows.Add(new Base_pet { id = id, name = "pet" + id });
		typeof(PetPort).GetField("listBase", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(DataPort.pet, rows);
	}

	static JsonData Reply(string json)
	{
		return JsonMapper.ToObject(json);
	}

	[Fact]
	public void UserPetReplyFillsThePortAndALaterReplyChangesOnlyThatHero()
	{
		DataPort.pet = new PetPort();
		GiveBasePets(1001, 2001);
		SocketController sc = SocketController.getInstance();

		Assert.True(sc.before(Reply("{\"user_pet\":[" +
			"{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":10,\"exp\":5,\"grow\":0,\"skill\":\"1,0\",\"position\":0}," +
			"{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":3,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":0}]}")).success);

		List<User_pet> pets = DataPort.pet.GetAllUserPet();
		Assert.Equal(2, pets.Count);
		User_pet role = DataPort.pet.GetRoleMain();
		User_pet hero = DataPort.pet.GetUserPetPID(2001);
		Assert.Equal(1001, role.pid);
		Assert.Equal(10, role.lv);
		Assert.False(hero.IsRole());
		Assert.Equal(3, hero.lv);
		Assert.Same(DataPort.pet.SelectFirstBase(2001), hero.BasePet);

		Assert.True(sc.before(Reply("{\"user_pet\":{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":4,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":0}}")).success);

		Assert.Equal(2, DataPort.pet.GetAllUserPet().Count);
		Assert.Same(hero, DataPort.pet.GetUserPetPID(2001));
		Assert.Equal(4, hero.lv);
		Assert.Same(role, DataPort.pet.GetRoleMain());
		Assert.Equal(10, role.lv);
		Assert.Equal(5, role.exp);
		Assert.Empty(DataPort.pet.UpdateKeyWord);
	}
}
