public static class Constantes {
	// Tipo das flechas do jogador
	public const string playerArrow = "playerArrow";
}
