/*
 * Loads a list of application entries from the JSON key "structure.applications" when the entity
 * starts, and hands back one entry chosen at random on request.
 */
namespace Velsavel.Application {
	public class ConApplications : Application.Entities.Entity {
		[System.Serializable]
		public class Structure {
			[System.Serializable]
			public class Application {
				public string id;
				public string name;
				public string bundle;
			}
			public Application[] applications;
		}
		
		protected Structure structure;
		
		protected override void OnStart() {
			base.OnStart();
			// This must run before GetApplication, which indexes straight into this array.
			this.structure = Json.Get<Structure>("structure.applications");
		}
		
	    public virtual Structure.Application GetApplication() {
			return this.structure.applications[Math.Random(0, this.structure.applications.Length - 1)];
		}
	}
}
