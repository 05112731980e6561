/*
 * Declares a custom process step that receives presenter, storage, job-data, counter and
 * product-registration objects through Init and runs through DoCustomProcess.
 */
using SharedCS.Scanner.Model;

namespace SharedCS.Scanner
{
	public interface ICustomApplicationProcess
	{
		void DoCustomProcess();

		void Init(IPresenter presenter, IDataStorageCoordinator dataStorageCoordinator, IJobDataAccessor jobDataAccessor, ICustomCounters customCounters, SharedCS.RegistrationEntry.Model.IRegisterProduct regProduct);
	}
}
