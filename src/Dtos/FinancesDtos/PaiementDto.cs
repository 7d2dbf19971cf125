/*
 * Adds display labels to a payment: location, location group, payment type, tenant and payer.
 */
using Locations_api.Models.Finances;

namespace Locations_api.Dtos.FinancesDtos;

public class PaiementDto : Paiement
{
    public string libellelocation { get; set; }
    public string libellelocationgrp { get; set; }
    public string libelletyppaiement { get; set; }
    
    public string libellelocataire { get; set; }
    
    public string libellepayeur { get; set; }
}
