public interface ISwitchText {
	string Create();
}
