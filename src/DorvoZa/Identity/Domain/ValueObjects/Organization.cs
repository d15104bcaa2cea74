/*
 * Groups an organization's id, name, integer tax rate, optional website and contact person, and
 * address into a record with get-only properties. The constructor assigns the arguments as given,
 * without validation, and record equality compares all six.
 */
using System;

namespace DorvoZa.Identity.Domain.ValueObjects
{
    public record Organization
    {
        public Guid Id { get; }
        public string Name { get; }
        public int TaxRate { get; }
        public string? Website { get; }
        public string? ContactPerson { get; }
        public Address Address { get; }

        public Organization(Guid id, string name, int taxRate, string? website, string? contactPerson, Address address)
        {
            Id = id;
            Name = name;
            TaxRate = taxRate;
            Website = website;
            ContactPerson = contactPerson;
            Address = address;
        }
    }
}
