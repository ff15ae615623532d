/*
 * Serves as the app's PureMVC facade: GetInstance lazily creates one shared instance, whose
 * controller maps the startup notification to StartupCommand, and Startup fires that notification.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ApplicationFacade : Facade {

	public const string LOAD_GAME = "LOAD_GAME";
	public const string CHANGE_SCENE = "CHANGE_SCENE";
	public const string APP_START = "APP_START";

	private static ApplicationFacade instance;

	public ApplicationFacade() 
		: base() {}

	protected override void InitializeController()
	{
		base.InitializeController();

		RegisterCommand ( ApplicationConstants.Startup, typeof(StartupCommand));
	}

	public void Startup() {
		
		SendNotification ( ApplicationConstants.Startup );
		// Unregistering right after the send means a second Startup call runs no StartupCommand.
		RemoveCommand (ApplicationConstants.Startup);
	}

	public static ApplicationFacade GetInstance() {
		if ( ApplicationFacade.instance == null ) 
			ApplicationFacade.instance = new ApplicationFacade(); 

		return ApplicationFacade.instance;
	}
}
