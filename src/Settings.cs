//номера сцен: 0 загрузка, 1 меню, 2 выбор уровня, 3 опции, 4 магазин, дальше уровни
public static class Settings {
	public const int firstLevelNum = 5; // номер сцены первого уровня
}
