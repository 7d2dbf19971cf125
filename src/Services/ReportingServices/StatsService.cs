/*
 * Serves chart data for one idlocation from StatsRepository. Three methods pass straight through.
 * getVAN also reads the location's apport from LocationRepository and adds to each row a
 * compounded rate, taux, computed from its montant and its position in the sequence.
 */
using System.Text.Json;
using Locations_api.Dtos.EvaluationDtos;
using Locations_api.Dtos.ReportingDtos;
using Locations_api.Repositories.LocationRepositories;
using Locations_api.Repositories.ReportingRepositories;
using Locations_api.Shared;
using Microsoft.Extensions.Configuration;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using Microsoft.Extensions.Logging;

namespace Locations_api.Services.ReportingServices;

[Service]
public class StatsService
{
    private readonly StatsRepository statsRepository;
    private readonly Repositories.LocationRepositories.LocationRepository locationRepository;

    public StatsService(StatsRepository statsRepository, LocationRepository locationRepository)
    {
        this.statsRepository = statsRepository;
        this.locationRepository = locationRepository;
    }

    public List<DepensesRecettesChartDto> getDepensesRecettes(int idLocation)
    {
        return statsRepository.getDepensesRecettes(idLocation);
    }

    public IEnumerable<CashFlowDto> getCashFlow(int idlocation)
    {
        return statsRepository.getCashFlow(idlocation);
    }

    public IEnumerable<HistoLinearChartDto> getResultat(int idlocation)
    {
        return statsRepository.getResultat(idlocation);
    }

    public IEnumerable<HistoLinearChartDto> getVAN(int idLocation)
    {
        var apport = locationRepository.getApport(idLocation);
        // An apport of 0 is replaced by 1, so the division montant / apport below cannot be by
        // zero.
        if (apport == 0) {
            apport = 1;
        };
        // nbMois counts rows as they are visited, so the first row uses 1 and the nth uses n; the
        // rate assumes one row per period in the order returned.
        var nbMois = 0.0;
        var data = statsRepository.getVAN(idLocation, 2016, 2030);
        foreach (var val in data) {
            nbMois++;
            if (val.montant> 0) {
                // taux is the per-period growth in percent, rounded to one decimal: with apport
                // 1000 and montant 1210 on the second row, (1210/1000)^(1/2) = 1.1, so taux =
                // 10.0.
                val.taux = Math.Round(100.0 * (-1.0 +  (Math.Pow((double)val.montant / apport, 1.0 / nbMois))), 1);
            } else {
                // Rows with a montant of 0 or less get taux 0 instead of a root of a non-positive
                // ratio.
                val.taux = 0.0;
            }
        }
        return data;
    }
}
