// Stand-in for the store's rating prompt: there is none here, so the level's callback runs at once.
public class RatemeLevelHandler {
	static readonly RatemeLevelHandler instance = new RatemeLevelHandler();

	public static RatemeLevelHandler GetInstance(){
		return instance;
	}

	public void CompleteLevel(string level, System.Action callback){
		callback();
	}
}
