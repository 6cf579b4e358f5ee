public enum RoleId
{
    Sword=1001, //战士
    Archer=2000,//弓箭手
    Master=3000,//法师

}
