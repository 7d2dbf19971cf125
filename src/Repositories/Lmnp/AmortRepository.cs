/*
 * Reads depreciation data for rented properties and simple accounting records from the database.
 * Each method builds a SQL string, binds its named values with addParameter and then runs it with
 * getList, runSQL or seq_next, so parameters must be bound before the executing call. The yearly
 * depreciation schedule is computed entirely in SQL by a recursive query.
 */
using System.Collections.Generic;
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.Lmnp
{
    [Repository]
    public class AmortRepository : BaseRepository<Amort>
    {
        /// <summary>
        /// Returns one row per calendar year of the schedule for the AMORT row idAmort, ordered by
        /// period start date.
        /// </summary>
        public List<TableauAmortissementDto> getTableauAmortissement(int idLocation, int idAmort)
        {
            // The first branch prorates year one on a 360-day year, each 'y' row adds a full
            // MTAMORT/DUREEAMORT, and the 'z' row books what is left up to the exact end date.
            // Example: 3600 over 3 years from 2020-07-01 gives 183 days, so 610 and 2990 left;
            // 2021 and 2022 take 1200 each (1790, then 590); 'y' stops once dtdebut passes
            // 2021-07-01, and 'z' covers 2023-01-01 to 2023-07-01 with the last 590.
            string query = @" 
                        WITH RECURSIVE nrows(lib, vncdepart, dtdebut, dtfin, dotation, vncfin) AS ( 
                            SELECT 	'x',
                                    AMORT.MTAMORT,
                                    AMORT.DTDEBUT,
                                    DATE_FORMAT(AMORT.DTDEBUT,'%Y-12-31'),
                                    AMORT.MTAMORT*DATEDIFF(DATE_FORMAT(AMORT.DTDEBUT,'%Y-12-31'), AMORT.DTDEBUT)/360/AMORT.DUREEAMORT,
                                    AMORT.MTAMORT - AMORT.MTAMORT*DATEDIFF(DATE_FORMAT(AMORT.DTDEBUT,'%Y-12-31'), AMORT.DTDEBUT)/360/AMORT.DUREEAMORT
                            FROM AMORT
                            WHERE IDAMORT = @idamort 
                            UNION ALL
                            SELECT 	'y',
                                    vncfin,
                                    DATE_FORMAT(DATE_ADD(nrows.dtdebut,INTERVAL 1 YEAR),'%Y-01-01'), 
                                    DATE_FORMAT(DATE_ADD(nrows.dtdebut,INTERVAL 1 YEAR),'%Y-12-31'), 
                                    AMORT.MTAMORT/AMORT.DUREEAMORT,
                                    vncfin - AMORT.MTAMORT/AMORT.DUREEAMORT
                            FROM AMORT, nrows
                            WHERE nrows.dtdebut<=DATE_ADD(AMORT.DTDEBUT, INTERVAL AMORT.DUREEAMORT-2 YEAR)
                            AND AMORT.IDAMORT = @idamort
                            UNION ALL
                            SELECT 	'z',
                                    vncfin,
                                    DATE_FORMAT(DATE_ADD(AMORT.DTDEBUT, INTERVAL AMORT.DUREEAMORT YEAR),'%Y-01-01'),
                                    DATE_ADD(AMORT.DTDEBUT, INTERVAL AMORT.DUREEAMORT YEAR),
                                    vncfin,
                                    0
                            FROM AMORT, nrows
                            WHERE IDAMORT = @idamort
                            AND nrows.dtdebut = DATE_FORMAT(DATE_ADD(AMORT.DTDEBUT, INTERVAL AMORT.DUREEAMORT-1 YEAR),'%Y-01-01') 
                        )
                        SELECT vncdepart, dtdebut, dtfin, dotation, vncfin FROM nrows ORDER BY 2
                    ";
            // The anchor and both recursive branches all use @idamort, bound once here.
            myDbT.addParameter("@idamort", idAmort);
            return myDbT.getList<TableauAmortissementDto>(query);
        }

        /// <summary>
        /// Joins each depreciation line of the location with its component label and the location's
        /// short label; lines whose component or location has no matching row are dropped by the
        /// join conditions.
        /// </summary>
        public List<AmortissementDto> getListAmortissement(int idLocation)
        {

            string query = " SELECT IDAMORT, AMORT.IDLOCATION, AMORT.LIBELLE, AMORT.IDCOMPOSANT, COMPOSANT.LIBELLE libellecomposant, " +
                        "        AMORT.DTDEBUT, AMORT.DUREEAMORT, AMORT.MTAMORT, LOCATION.LIBELLEMNEMO libellelocation  FROM LOCATION, COMPOSANT, AMORT " +
             " WHERE AMORT.IDLOCATION = @idlocation " +
             " AND AMORT.IDLOCATION = LOCATION.IDLOCATION " +
             " AND AMORT.IDCOMPOSANT = COMPOSANT.IDCOMPOSANT ";
            myDbT.addParameter("@idlocation", idLocation);
            return myDbT.getList<AmortissementDto>(query);
        }
    }

    [Repository]
    public class ComposantRepository : BaseRepository<Composant>
    {
    }

    [Repository]
    public class CpteCptaRepository : BaseRepository<CpteCpta>
    {
        /// <summary>
        /// Calls below go through this injected MyDb&lt;CpteCpta&gt; rather than myDbT.
        /// </summary>
        private readonly MyDb<CpteCpta> myDb;
        public CpteCptaRepository(MyDb<CpteCpta> myDb)
        {
            this.myDb = myDb;
        }

        public List<CpteCpta> getList()
        {
            string query = @" SELECT * FROM CPTECPTA ";
            return myDb.getList<CpteCpta>(query);
        }

        /// <summary>
        /// Deletes by id with no existence check; an unknown id affects no row.
        /// </summary>
        public void deleteCpteCpta(int idCpteCpta)
        {
            string query = @" DELETE FROM CPTECPTA WHERE IDCPTECPTA = @idcptecpta ";
            myDb.addParameter("@idcptecpta", idCpteCpta);
            myDb.runSQL(query);
        }
    }

    [Repository]
    public class EcritureCptaRepository : BaseRepository<EcritureCpta>
    {
        /// <summary>
        /// Returns entries dated in calendar year annee, grouped by piece number, then by date,
        /// with SENS sorted descending.
        /// </summary>
        public List<EcritureCpta> getListEcritureCpta(int annee)
        {
            string query = @" 
                        SELECT * 
                        FROM ECRITURECPTA 
                        WHERE YEAR(DTECRITURECPTA) = @annee 
                        ORDER BY NUPIECE, DTECRITURECPTA, SENS DESC
                    ";

            myDbT.addParameter("@annee", annee);
            return myDbT.getList<EcritureCpta>(query);
        }

        /// <summary>
        /// Draws the next value of the SEQ_NUPIECE sequence.
        /// </summary>
        public int nextNuPiece()
        {
            return myDbT.seq_next("SEQ_NUPIECE");
        }
    }
}
