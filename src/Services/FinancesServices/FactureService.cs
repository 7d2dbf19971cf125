/*
 * Reads, saves and deletes invoices through FactureRepository. It also removes an invoice's
 * attached document, which means deleting the document row in DocRepository and clearing it on the
 * invoice side. Tax figures are read straight from FactureRepository.
 */
using Locations_api.Models.Finances;
using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Repositories.DocRepositories;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.OpenApi.Extensions;
using System.Security.Cryptography;
using Locations_api.Shared;

namespace Locations_api.Services.FinancesServices
{
    [Locations_api.Shared.Service]
    public class FactureService
    {
        private readonly FactureRepository factureRepository;
        private readonly DocRepository docRepository;

        public FactureService(FactureRepository factureRepository, DocRepository docRepository)
        {
            this.factureRepository= factureRepository;
            this.docRepository= docRepository;
        }

        /// <summary>
        /// A Facture with only idlocation set serves as the query filter, so the repository can
        /// match invoices on the rental alone.
        /// </summary>
        public List<Facture> getList(int idlocation)
        {
            Facture filter = new Facture()
            {
                idlocation = idlocation
            };
            return this.factureRepository.getList(filter);
        }

        public Facture get(int idfacture)
        {
            return factureRepository.get(idfacture);
        }

        /// <summary>
        /// Only the id of the row returned by the save reaches the caller, not the saved object.
        /// </summary>
        public int save(Facture facture)
        {
            return factureRepository.saveWithSequenceOrUpdate(facture).idfacture;
        }
        
        /// <summary>
        /// The linked document is left alone here; deleteDoc handles it separately.
        /// </summary>
        public void delete(int idfacture)
        {
            
            factureRepository.delete(idfacture);
        }
        /// <summary>
        /// Nothing happens when the invoice is missing or has no iddoc. Otherwise the document row
        /// is deleted first, then FactureRepository.deleteDoc runs with the same document id. The
        /// invoice row itself is kept.
        /// </summary>
        public void deleteDoc(int idfacture)
        {

            var facture = factureRepository.get(idfacture);
            if( facture != null)
            {
                if (facture.iddoc != null)
                {
                    docRepository.delete(facture.iddoc.Value);
                    factureRepository.deleteDoc(facture.iddoc.Value);
                }
            }


        }

        public List<ImpotsDto> getImpots()
        {
            return this.factureRepository.getImpots();
        }

    }
}
