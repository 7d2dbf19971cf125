/*
 * Returns the full payer list from PayeurRepository, with no filtering here.
 */
using Locations_api.Models.Finances;
using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.FinancesServices;

[Service]
public class PayeurService
{
    private readonly PayeurRepository _payeurRepository;

    public PayeurService(PayeurRepository payeurRepository)
    {
        _payeurRepository = payeurRepository;
    }

    public List<Payeur> getList()
    {
        return _payeurRepository.getList();
    }
    
}
