-- Test data for GASTROEX's export and import jobs (tests/GastroExJobTests.cs): an outlet
-- database (outlet 3) and a head-office database, each with only the tables and plain procedures
-- that the jobs call and a few rows. Sections: "-- @both" runs in both databases, "-- @outlet" in
-- the outlet's, "-- @hq" in head office's; batches end at GO. The data tables have the columns
-- the import reads from the files, in the order of the import procedures' parameters, so the
-- outlet's export is SELECT * and head office's I<Table> procedures are plain INSERTs.
-- @both
create table parametry(idparametru int, liczbowa decimal(19,4))
create table LogGastroEx(IDSesji int, Pozycja int, LokaluID int, Opis varchar(1000))
create table KontrahenciFirmy(IDKontrahenta char(6), Nazwa1 varchar(70), Nazwa2 varchar(70), Ulica varchar(70), NumerDomu varchar(50), NumerMieszkania varchar(50), KodPocztowy varchar(50), PanstwaID smallint, Kontakt varchar(50), NumerIdentyfikacyjny varchar(50), CzyPlatnikPodatkuVAT tinyint, CzyRolnikRyczaltowy tinyint, NumerDokumentu varchar(50), DataWydaniaDokumentu datetime, PowiazanyKapitalowo tinyint, KontoKsiegowe varchar(50), Telefon varchar(50), Fax varchar(50), Miejscowosc varchar(50), Poczta varchar(50), REGON varchar(50), PoziomuCenowegoID tinyint, Skrot varchar(50), DataWprowadzenia datetime, PracownikaID int, GrupyKontrahentowID smallint, FormatPlikow varchar(50), JezykaID tinyint, DataModyfikacji datetime, PriorytetuPlatnosciID tinyint, AdresEMail varchar(100), CzyNipJednoznaczny bit, Dostawca bit, Odbiorca bit, EuroNIP varchar(50), IndeksZewnetrzny varchar(50), KontoBankowe varchar(50), OrganWydajacyDowod varchar(50), NrLokalu int)
create table LinijkiDokumentowSprzedazy(DokumentuID bigint, Pozycja smallint, TowaruID int, CenaBrutto decimal(19,2), Jm char(3), CzyRozchodowany bit, StawkiVatID tinyint, RabatProcentowy decimal(19,3), CenaNominalna decimal(19,2), NumerKasyDoRozchodu smallint, Koszt decimal(19,6), CzySprzedazZCena2 bit, CzyModyfikowanaPozycja bit, CzyOpenFood bit, Posilek tinyint, KartyKlientaID int, Kwota1 decimal(19,2), Kwota2 decimal(19,2), FormaPlatnosci1 tinyint, FormaPlatnosci2 tinyint, Obslugujacy int, StanowiskoPracy tinyint, Zawartosc decimal(19,3), CzyBrakCeny bit, WartoscPozycjiBrutto decimal(19,2), CzyPozycjaKorygowana tinyint, Ilosc decimal(19,3), Kontrahent char(6), SymbolDokumentu varchar(50), CzyZafiskalizowany bit, OpisPozycji varchar(100))
create table LinijkiDokumentowSprzedazyModyfikatory(DokumentuID bigint, PozycjiID smallint, CoWyjeto int, CoWlozono int, Ile decimal(19,3), CzyKorygowana tinyint)
create table LinijkiDokumentowSprzedazyZestawy(DokumentuID bigint, Pozycja smallint, TowaruZestawuID int, IloscZestawu decimal(19,3), CenaZestawu decimal(19,2), KosztZestawu decimal(19,2))
create table LinijkiDokumentowSprzedazyZestawyPowiazania(DokumentuID bigint, PozycjaLDS smallint, CzyPozycjaKorygowana tinyint, PozycjaLDSZestawy smallint, Ilosc decimal(19,3))
create table LinijkiDokumentowSprzedazyOpenFood(DokumentuID bigint, Pozycja smallint, Nazwa varchar(3), Skladnik int, Ilosc decimal(19,3), CzyKorygowana tinyint)
create table NaglowkiDokumentowSprzedazyInfo(DokumentuID bigint, PracownikaID int, IloscStornPoZamowieniu smallint, WartoscStornPoZamowieniu decimal(19,2), IloscZwrotow smallint, WartoscZwrotow decimal(19,2), IloscNarzutow smallint, WartoscNarzutow decimal(19,2), IloscRabatow smallint, WartoscRabatow decimal(19,2), NumerKlucza int, IloscNapiwkow smallint, WartoscNapiwkow decimal(19,2), IloscStornPrzedZamowieniem smallint, WartoscStornPrzedZamowieniem decimal(19,2))
create table NaglowkiDokumentowSprzedazyObroty(DokumentuID bigint, PracownikaID int, stanowisko tinyint, FormyPlatnosciID tinyint, Obrot decimal(19,2), IloscRachunkow smallint, WalutyID tinyint, Kurs decimal(19,6), CzyObrotSprzedazy tinyint)
create table NaglowkiDokumentowSprzedazyProwizje(DokumentuID bigint, PracownikaID int, Stanowisko tinyint, Obrot1 decimal(19,2), Obrot2 decimal(19,2), Obrot3 decimal(19,2), Obrot4 decimal(19,2), Obrot5 decimal(19,2), Obrot6 decimal(19,2), Obrot7 decimal(19,2), Obrot8 decimal(19,2), Obrot9 decimal(19,2), Punkty decimal(19,4), CzyPracowal bit, Obrot1N decimal(19,2), Obrot2N decimal(19,2), Obrot3N decimal(19,2), Obrot4N decimal(19,2), Obrot5N decimal(19,2), Obrot6N decimal(19,2), Obrot7N decimal(19,2), Obrot8N decimal(19,2), Obrot9N decimal(19,2))
create table NieRozchodowane(DokumentuID bigint, PLU int, Ilosc decimal(19,3))
create table NaglowkiSpisowZNatury(IDDokumentu bigint, Opis varchar(500), OdNumeruTowaru int, DoNumeruTowaru int, CzyRozliczono bit, DataSpisu datetime, PracownikaID int, DokumentuMagazynowegoID bigint, MagazynuID smallint, CzyWyslanoDoCentrali tinyint, DataWysylki datetime, DataRozliczenia datetime, DataZalozeniaArkuszy datetime, PorzadekWydruku tinyint, ZawartoscArkuszy tinyint, DokumentuRWID bigint)
create table LinijkiSpisowZNatury(DokumentuID bigint, TowaruID int, Ilosc decimal(19,6), Stan decimal(19,6), Zawartosc decimal(19,6), DataModyfikacji datetime, WartoscStanuPrzedSpisem decimal(19,2), JM char(3), JM_zaw char(3), Pozycja smallint, WartoscStanuPoSpisie decimal(19,2), IloscUsunietychNierozchodowanych decimal(19,6))
create table FakturyDoWZ(IDFaktury bigint, KontrahentaID char(6), DataWystawienia datetime, DataWplywu datetime, DataRozliczenia datetime, Opis varchar(50), NumerFaktury varchar(50), NumerKorekty varchar(50), DataKorekty datetime, DataWplywuKorekty datetime, NumerEwidencyjny int)
create table FakturyDoWzLinijki(FakturyID bigint, StawkiVatID tinyint, Kwota decimal(19,2), VAT decimal(19,2), Brutto decimal(19,2))
create table FakturyDoWzPowiazania(FakturyID bigint, DokumentuID bigint)
create table DokumentyKasowoBankowe(IDDokumentu bigint, DataDokumentu datetime, NumerDokumentu int, Kwota decimal(19,4), FormyPlatnosciID tinyint, opis varchar(250), PracownikaID int, WalutyID tinyint, RodzajDokumentu char(5), KartaBezgotowkowa int, KartaKlienta int, NumerWyciaguBankowego varchar(50), KasaBank bit, KontrahentaID char(6), CzlowiekaID int, KasyID smallint, RodzajuOperacjiID smallint, Rok smallint, CzyZaliczkaNaImpreze bit, DataImprezy datetime, KasaImprezy smallint)
create table PowiazanieKasaDostawy(DokumentuKasowegoID bigint, DokumentumagazynowegoID bigint, Kwota decimal(19,4))
create table PowiazanieKasaSprzedaz(DokumentuKasowegoID bigint, DokumentuSprzedazyID bigint, Kwota decimal(19,4))
create table WynikKasa(DataZapisu datetime, Kasa smallint, KasaBon smallint, Typop char(1), Kwota decimal(19,2), Opis varchar(50), Kto smallint, Ktost smallint, KtoAuto smallint, Storno bit, PLU int, Ilosc decimal(19,3), Cena decimal(19,2), Cena1 decimal(19,2), termin datetime, fp1 tinyint, fp2 tinyint, pl1 decimal(19,2), pl2 decimal(19,2), Stanow tinyint, Zamow bit, Pokoj char(10), DataCzas datetime, Kontrol int, VAT tinyint, Karta_kl varchar(20), Klient varchar(17), Wynos bit, Typrach tinyint, Kodkl char(6), Pobrany tinyint, Rekord bigint, Zestaw int, IloscZestaw decimal(19,3), CenaZestaw decimal(19,2), CzyPierwszy bit)
create table OpenFood(Co1 int, Czym1 int, Ilo1 decimal(19,3), Co2 int, Czym2 int, Ilo2 decimal(19,3), Co3 int, Czym3 int, Ilo3 decimal(19,3), co4 int, Czym4 int, Ilo4 decimal(19,3), Co5 int, Czym5 int, ILo5 decimal(19,3), Co6 int, Czym6 int, Ilo6 decimal(19,3), Nazwa varchar(50), Rekord bigint)
create table NaglowkiDokumentowSprzedazy(IDDokumentu bigint, KasyID smallint, TypDokumentu char(5), NumerDokumentu int, DataDokumentu datetime, Kontrahent char(6), FormaPlatnosci tinyint, opis varchar(250), CzyRozchodowywac bit, TerminPlatnosci datetime, ZmianaZalogi tinyint, WalutyID tinyint, Panstwo tinyint, CzySprzedazWedlugNetto bit, DataModyfikacji datetime, NumerDuplikatu tinyint, CzyDrukowany bit, DataSprzedazy datetime, CzyOdczytZKasECR bit, KorektaDoDokumentuID bigint, IloscOsobNa1Posilek decimal(19,3), IloscOsobNa2Posilek decimal(19,3), IloscOsobNa3Posilek decimal(19,3), IloscOsobNa4Posilek decimal(19,3), IloscOsobNa5Posilek decimal(19,3), IloscOsobNa6Posilek decimal(19,3), DietyID char(6), CzyFakturaWewnetrzna bit, KursWalutySprzedazy decimal(19,6), Rok smallint, CzyFakturaZaliczkowa bit, ZaliczkaDoDokumentu bigint, CzyFakturaVatMarza bit, StawkaZywieniowa decimal(19,2), DoRozrach bit, PrzyczynyRozchoduID tinyint, WartoscDS decimal(19,4), CzyDokumentProforma bit, NumerPelny char(50), RodzajWydrukuDokumentu tinyint)
create table Stany(IDPartii bigint, Plu int, Stan decimal(19,3), Zawartosc decimal(19,3), Jm char(3), Jm_zaw char(3), Wprowadzono datetime, StanPoczatkowy decimal(19,3), DataWaznosci datetime, MagazynuID smallint, Cena decimal(19,6), StawkaVAT tinyint, ZakupBrutto bit, CenaBrutto decimal(19,2), PartiaPoczatkowa bigint)
create table Pozycje(DokumentuID bigint, Pozycja smallint, PLu int, Ilosc decimal(19,6), Cena decimal(19,6), StawkaVAT tinyint, Jm char(3), Jm_zaw char(3), Zawartosc decimal(19,3), PartiiID bigint, Zdjety bit, ZalozeniePartii bit, Modyfikowany bit, Automat bit, DataWaznosci datetime, ZWyjasnienia bit, ProcentPoprzedniej decimal(19,5), Koszt decimal(19,4), CenaWWalucie decimal(19,5), WalutaZakupu char(3), CenaBrutto decimal(19,2), ZakupBrutto bit, Partii2ID bigint, KrajPochodzenia tinyint)
create table Tran(IDDokumentu bigint, Nr_mag smallint, Dok char(5), Nr_dok int, Mag2 smallint, Data_tran datetime, Skrot char(6), Dok_dost char(25), Forma tinyint, KtoPlacil char(10), Wartosc decimal(19,2), Spisano bit, Rozliczono bit, Klient char(15), Adres char(22), Termin_pl datetime, Fakroz char(25), KorRoz char(25), DokRoz int, DataWply datetime, Tystrat tinyint, OkresUzg char(7), Dorozrach bit, Vat1 decimal(19,2), Vat2 decimal(19,2), Vat3 decimal(19,2), Vat4 decimal(19,2), Vat7 decimal(19,2), Vat6 decimal(19,2), Vat8 decimal(19,2), Do_tran_sp char(31), Modyfikowany datetime, Zalozony datetime, DokumentRozchodowy bigint, Wyslano bit, ZakupBrutto bit, ZmianaObslugi tinyint, DokumentuSprzedazyID bigint, KrajWysylki tinyint, WarunkiDostawy char(3), RodzajTransakcji tinyint, RodzajTransportu tinyint)
create table FakturyZaliczki(IDZlecenia bigint, DokumentuID bigint, PlanowaniaID bigint, CzyRozliczona bit)
create table PlanowanieWykonanieMenu(LokaluID smallint, Data datetime, PrzyczynaRozchodu tinyint, TowaruID int, WielKoscPorcjiProcent decimal(9,5), Planowanie decimal(9,3), KosztPlanowany decimal(9,2), Weglowodan decimal(9,2), Bialko decimal(9,2), Tluszcze decimal(9,2), Kalorie decimal(9,2), Produkcja decimal(9,2), KosztRzeczywisty decimal(9,2), Sprzedaz decimal(9,3), WartoscSprzedazy decimal(9,2), PozostaloPoSprzedazy decimal(9,3), Przerobiono decimal(9,3), PrzerobionoNaTowar int, PowstaloPrzerobionego decimal(9,3), Ubytki decimal(9,3), UbytkiWartosc decimal(9,2), Straty decimal(9,3), StratyWartosc decimal(9,2), WystawionoAsygnateProdukcji bit, RozliczonoPozycje bit, Transferowano decimal(9,3), PrzyjetoTransfery decimal(9,3))
create table PlanowanieWykonanieMenuTransfery(Magazynuid smallint, Data datetime, PrzyczynaRozchodu tinyint, MagazynuDocelowegoID smallint, Ilosc decimal(19,3))
create table DokumentyDoPlanowania(LokaluID smallint, Data datetime, TypDokumentu char(5), IDDokumentu bigint, Przyczyna tinyint)
GO
create procedure dbo.ZapiszDoLoguGastroEx @IDSesji int, @Pozycja int, @LokaluID int, @Opis varchar(1000) as
insert into LogGastroEx values(@IDSesji, @Pozycja, @LokaluID, @Opis)
GO
-- @outlet
create table TranUsuniete(IDDokumentu bigint)
create table UsunieteDokumentySprzedazy(DokumentuID bigint)
create table UsunieteDokumentyKasowe(IDDokumentu bigint)
create table LinijkiUsuniete(CzySprzedaz tinyint, CzyMagazyn tinyint, CzySpisZNatury tinyint, IDDokumentu bigint, Pozycja smallint)
create table UsunieteStany(IDPartii bigint, MagazynuID smallint)
create table ZamknieteOkresy(Data smalldatetime)
insert into parametry values(183, 1)
insert into parametry values(184, 3)
insert into Stany(IDPartii, Plu, Stan, Jm, Wprowadzono, MagazynuID, Cena, PartiaPoczatkowa) values(7, 101, 2.5, 'szt', '2026-12-01 10:00', 1, 3.25, 0)
insert into Tran(IDDokumentu, Nr_mag, Dok, Nr_dok, Data_tran, Wartosc, DokumentRozchodowy) values(11, 1, 'PZ', 1, '2026-12-01 10:00', 12.34, 0)
insert into Pozycje(DokumentuID, Pozycja, PLu, Ilosc, Cena, PartiiID, Partii2ID) values(11, 1, 101, 2, 3.25, 7, 0)
insert into NieRozchodowane values(21, 101, 1)
insert into NaglowkiSpisowZNatury(IDDokumentu, Opis, DataSpisu, DokumentuMagazynowegoID, MagazynuID, DokumentuRWID) values(31, 'spis', '2026-12-02', 11, 1, 12)
insert into LinijkiSpisowZNatury(DokumentuID, TowaruID, Ilosc, Stan, JM, Pozycja) values(31, 101, 2, 2.5, 'szt', 1)
insert into FakturyDoWZ(IDFaktury, KontrahentaID, DataWystawienia, NumerFaktury) values(41, 'K1', '2026-12-01', 'F/1')
insert into FakturyDoWzLinijki values(41, 1, 10, 2.3, 12.3)
insert into FakturyDoWzPowiazania values(41, 11)
insert into NaglowkiDokumentowSprzedazy(IDDokumentu, KasyID, TypDokumentu, NumerDokumentu, DataDokumentu, KorektaDoDokumentuID, Rok, PrzyczynyRozchoduID) values(21, 1, 'PAR', 1, '2026-12-01 12:00', 0, 2026, 1)
insert into NaglowkiDokumentowSprzedazy(IDDokumentu, KasyID, TypDokumentu, NumerDokumentu, DataDokumentu, KorektaDoDokumentuID, Rok, PrzyczynyRozchoduID, IloscOsobNa1Posilek) values(22, 1, 'KOR', 2, '2026-12-01 13:00', 21, 2026, 2, 2.5)
insert into NaglowkiDokumentowSprzedazyInfo(DokumentuID, PracownikaID, IloscZwrotow) values(21, 1, 1)
insert into NaglowkiDokumentowSprzedazyObroty(DokumentuID, PracownikaID, Obrot) values(21, 1, 12.3)
insert into NaglowkiDokumentowSprzedazyProwizje(DokumentuID, PracownikaID, Obrot1) values(21, 1, 12.3)
insert into LinijkiDokumentowSprzedazy(DokumentuID, Pozycja, TowaruID, CenaBrutto, Ilosc, OpisPozycji) values(21, 1, 101, 4.5, 2, 'kawa')
insert into LinijkiDokumentowSprzedazyModyfikatory(DokumentuID, PozycjiID, CoWyjeto, CoWlozono) values(21, 1, 1, 2)
insert into LinijkiDokumentowSprzedazyOpenFood(DokumentuID, Pozycja, Nazwa) values(21, 1, 'abc')
insert into LinijkiDokumentowSprzedazyZestawy(DokumentuID, Pozycja, TowaruZestawuID) values(21, 1, 201)
insert into LinijkiDokumentowSprzedazyZestawyPowiazania(DokumentuID, PozycjaLDS, PozycjaLDSZestawy) values(21, 1, 1)
insert into DokumentyKasowoBankowe(IDDokumentu, DataDokumentu, Kwota, RodzajDokumentu) values(51, '2026-12-01', 100, 'KP')
insert into PowiazanieKasaDostawy values(51, 11, 12.34)
insert into PowiazanieKasaSprzedaz values(51, 21, 12.3)
insert into KontrahenciFirmy(IDKontrahenta, Nazwa1) values('K1', 'Firma')
insert into FakturyZaliczki values(61, 21, 0, 1)
insert into PlanowanieWykonanieMenu(LokaluID, Data, TowaruID, Planowanie) values(3, '2026-12-01', 101, 5)
insert into PlanowanieWykonanieMenuTransfery(Magazynuid, Data, MagazynuDocelowegoID, Ilosc) values(1, '2026-12-01', 2, 1)
insert into DokumentyDoPlanowania(LokaluID, Data, TypDokumentu, IDDokumentu) values(3, '2026-12-01', 'RW', 11)
insert into WynikKasa(DataZapisu, Kasa, Typop, Kwota, PLU, Rekord) values('2026-12-01 12:00', 1, 'S', 4.5, 101, 71)
insert into OpenFood(Co1, Czym1, Ilo1, Nazwa, Rekord) values(1, 2, 1, 'x', 72)
insert into TranUsuniete values(5)
insert into UsunieteDokumentyKasowe values(6)
insert into UsunieteDokumentySprzedazy values(8)
insert into LinijkiUsuniete values(1, 0, 0, 9, 2)
insert into LinijkiUsuniete values(0, 1, 0, 9, 3)
insert into LinijkiUsuniete values(0, 0, 1, 9, 4)
insert into UsunieteStany values(9, 1)
GO
create procedure dbo.ExportMagazyn @CzyFull bit, @dzielnik bigint, @LokaluID int as
select * from Stany
select 1 as MagazynuID, getdate() as Data
select * from Tran
select * from TranUsuniete
select * from Pozycje
select * from NieRozchodowane
select * from NaglowkiSpisowZNatury
select * from LinijkiSpisowZNatury
select * from FakturyDoWZ
select * from FakturyDoWzLinijki
select * from FakturyDoWzPowiazania
select 1 as KasyID, getdate() as Data
select * from NaglowkiDokumentowSprzedazy
select * from NaglowkiDokumentowSprzedazyInfo
select * from NaglowkiDokumentowSprzedazyObroty
select * from NaglowkiDokumentowSprzedazyProwizje
select * from LinijkiDokumentowSprzedazy
select * from LinijkiDokumentowSprzedazyModyfikatory
select * from LinijkiDokumentowSprzedazyOpenFood
select * from UsunieteDokumentySprzedazy
select * from DokumentyKasowoBankowe
select * from PowiazanieKasaDostawy
select * from PowiazanieKasaSprzedaz
select * from UsunieteDokumentyKasowe
select * from LinijkiUsuniete
select @LokaluID as LokaluID, getdate() as Czas, @CzyFull as CzyFull
select * from KontrahenciFirmy
select * from FakturyZaliczki
select * from UsunieteStany
select * from PlanowanieWykonanieMenu
select * from PlanowanieWykonanieMenuTransfery
select * from LinijkiDokumentowSprzedazyZestawy
select * from LinijkiDokumentowSprzedazyZestawyPowiazania
select * from DokumentyDoPlanowania
return 0
GO
create procedure dbo.ExportSzczegoly @CzyFull bit, @dzielnik bigint, @LokaluID int as
select @LokaluID as LokaluID, getdate() as Czas, @CzyFull as CzyFull
select * from WynikKasa
select * from OpenFood
return 0
GO
create procedure dbo.ZamknijOkresWLokalu @Data smalldatetime as
insert into ZamknieteOkresy values(@Data)
GO
-- @hq
create table ListaTabel(numer int, Nazwa varchar(60))
create table Kasy(IDKasy smallint, LokaluID smallint)
create table Magazyny(IDMagazynu smallint, LokaluID smallint)
insert into Kasy values(1, 3)
insert into Magazyny values(1, 3)
insert into Magazyny values(2, 3)
insert into Tran(IDDokumentu, Nr_mag, Dok) values(30000000005, 1, 'WZ')
insert into DokumentyKasowoBankowe(IDDokumentu, Kwota) values(30000000006, 5)
insert into NaglowkiDokumentowSprzedazy(IDDokumentu, KasyID, DataDokumentu) values(30000000008, 1, '2026-11-01')
insert into LinijkiDokumentowSprzedazyZestawyPowiazania(DokumentuID, PozycjaLDS) values(30000000009, 2)
insert into LinijkiDokumentowSprzedazy(DokumentuID, Pozycja) values(30000000009, 2)
insert into Pozycje(DokumentuID, Pozycja) values(30000000009, 3)
insert into LinijkiSpisowZNatury(DokumentuID, Pozycja) values(30000000009, 4)
insert into Stany(IDPartii, MagazynuID) values(30000000009, 1)
insert into ListaTabel values(1, 'KontrahenciFirmy')
insert into ListaTabel values(2, 'Stany')
insert into ListaTabel values(3, 'Tran')
insert into ListaTabel values(4, 'Pozycje')
insert into ListaTabel values(5, 'NieRozchodowane')
insert into ListaTabel values(6, 'NaglowkiSpisowZNatury')
insert into ListaTabel values(7, 'LinijkiSpisowZNatury')
insert into ListaTabel values(8, 'FakturyDoWZ')
insert into ListaTabel values(9, 'FakturyDoWzLinijki')
insert into ListaTabel values(10, 'FakturyDoWzPowiazania')
insert into ListaTabel values(11, 'NaglowkiDokumentowSprzedazy')
insert into ListaTabel values(12, 'NaglowkiDokumentowSprzedazyInfo')
insert into ListaTabel values(13, 'NaglowkiDokumentowSprzedazyObroty')
insert into ListaTabel values(14, 'NaglowkiDokumentowSprzedazyProwizje')
insert into ListaTabel values(15, 'LinijkiDokumentowSprzedazy')
insert into ListaTabel values(16, 'LinijkiDokumentowSprzedazyModyfikatory')
insert into ListaTabel values(17, 'LinijkiDokumentowSprzedazyOpenFood')
insert into ListaTabel values(18, 'LinijkiDokumentowSprzedazyZestawy')
insert into ListaTabel values(19, 'LinijkiDokumentowSprzedazyZestawyPowiazania')
insert into ListaTabel values(20, 'DokumentyKasowoBankowe')
insert into ListaTabel values(21, 'PowiazanieKasaDostawy')
insert into ListaTabel values(22, 'PowiazanieKasaSprzedaz')
insert into ListaTabel values(23, 'FakturyZaliczki')
insert into ListaTabel values(24, 'PlanowanieWykonanieMenu')
insert into ListaTabel values(25, 'PlanowanieWykonanieMenuTransfery')
insert into ListaTabel values(26, 'DokumentyDoPlanowania')
insert into ListaTabel values(27, 'WynikKasa')
insert into ListaTabel values(28, 'OpenFood')
insert into ListaTabel values(29, 'Informacje')
GO
create procedure dbo.ListaTabelDoImportu @wprost bit = 1 as
select Nazwa, numer from ListaTabel order by numer
GO
create procedure dbo.UsunDokumentKasowy @ID bigint, @wynik bigint output as
if exists (select * from DokumentyKasowoBankowe where IDDokumentu = @ID)
begin
delete from DokumentyKasowoBankowe where IDDokumentu = @ID
set @wynik = 0
end
else set @wynik = -1
GO
create procedure dbo.UsunDokument @IDDokumentu bigint, @wynik bigint output as
if exists (select * from Tran where IDDokumentu = @IDDokumentu)
begin
delete from Tran where IDDokumentu = @IDDokumentu
set @wynik = 0
end
else set @wynik = -1
GO
create procedure dbo.UsunDokumentSprzedazy @ID bigint, @rodzajusuwania bit, @wynik int output as
if exists (select * from NaglowkiDokumentowSprzedazy where IDDokumentu = @ID)
begin
delete from NaglowkiDokumentowSprzedazy where IDDokumentu = @ID
set @wynik = 0
end
else set @wynik = -1
GO
create procedure dbo.IKontrahenciFirmy @IDKontrahenta char(6), @Nazwa1 varchar(70), @Nazwa2 varchar(70), @Ulica varchar(70), @NumerDomu varchar(50), @NumerMieszkania varchar(50), @KodPocztowy varchar(50), @PanstwaID smallint, @Kontakt varchar(50), @NumerIdentyfikacyjny varchar(50), @CzyPlatnikPodatkuVAT tinyint, @CzyRolnikRyczaltowy tinyint, @NumerDokumentu varchar(50), @cDataWydaniaDokumentu char(16), @PowiazanyKapitalowo tinyint, @KontoKsiegowe varchar(50), @Telefon varchar(50), @Fax varchar(50), @Miejscowosc varchar(50), @Poczta varchar(50), @REGON varchar(50), @PoziomuCenowegoID tinyint, @Skrot varchar(50), @cDataWprowadzenia char(16), @PracownikaID int, @GrupyKontrahentowID smallint, @FormatPlikow varchar(50), @JezykaID tinyint, @cDataModyfikacji char(16), @PriorytetuPlatnosciID tinyint, @AdresEMail varchar(100), @CzyNipJednoznaczny bit, @Dostawca bit, @Odbiorca bit, @EuroNIP varchar(50), @IndeksZewnetrzny varchar(50), @KontoBankowe varchar(50), @OrganWydajacyDowod varchar(50), @NrLokalu int as
insert into KontrahenciFirmy values(@IDKontrahenta, @Nazwa1, @Nazwa2, @Ulica, @NumerDomu, @NumerMieszkania, @KodPocztowy, @PanstwaID, @Kontakt, @NumerIdentyfikacyjny, @CzyPlatnikPodatkuVAT, @CzyRolnikRyczaltowy, @NumerDokumentu, nullif(@cDataWydaniaDokumentu,''), @PowiazanyKapitalowo, @KontoKsiegowe, @Telefon, @Fax, @Miejscowosc, @Poczta, @REGON, @PoziomuCenowegoID, @Skrot, nullif(@cDataWprowadzenia,''), @PracownikaID, @GrupyKontrahentowID, @FormatPlikow, @JezykaID, nullif(@cDataModyfikacji,''), @PriorytetuPlatnosciID, @AdresEMail, @CzyNipJednoznaczny, @Dostawca, @Odbiorca, @EuroNIP, @IndeksZewnetrzny, @KontoBankowe, @OrganWydajacyDowod, @NrLokalu)
GO
create procedure dbo.ILinijkiDokumentowSprzedazy @DokumentuID bigint, @Pozycja smallint, @TowaruID int, @CenaBrutto decimal(19,2), @Jm char(3), @CzyRozchodowany bit, @StawkiVatID tinyint, @RabatProcentowy decimal(19,3), @CenaNominalna decimal(19,2), @NumerKasyDoRozchodu smallint, @Koszt decimal(19,6), @CzySprzedazZCena2 bit, @CzyModyfikowanaPozycja bit, @CzyOpenFood bit, @Posilek tinyint, @KartyKlientaID int, @Kwota1 decimal(19,2), @Kwota2 decimal(19,2), @FormaPlatnosci1 tinyint, @FormaPlatnosci2 tinyint, @Obslugujacy int, @StanowiskoPracy tinyint, @Zawartosc decimal(19,3), @CzyBrakCeny bit, @WartoscPozycjiBrutto decimal(19,2), @CzyPozycjaKorygowana tinyint, @Ilosc decimal(19,3), @Kontrahent char(6), @SymbolDokumentu varchar(50), @CzyZafiskalizowany bit, @Opis varchar(100) as
insert into LinijkiDokumentowSprzedazy values(@DokumentuID, @Pozycja, @TowaruID, @CenaBrutto, @Jm, @CzyRozchodowany, @StawkiVatID, @RabatProcentowy, @CenaNominalna, @NumerKasyDoRozchodu, @Koszt, @CzySprzedazZCena2, @CzyModyfikowanaPozycja, @CzyOpenFood, @Posilek, @KartyKlientaID, @Kwota1, @Kwota2, @FormaPlatnosci1, @FormaPlatnosci2, @Obslugujacy, @StanowiskoPracy, @Zawartosc, @CzyBrakCeny, @WartoscPozycjiBrutto, @CzyPozycjaKorygowana, @Ilosc, @Kontrahent, @SymbolDokumentu, @CzyZafiskalizowany, @Opis)
GO
create procedure dbo.ILinijkiDokumentowSprzedazyModyfikatory @DokumentuID bigint, @PozycjiID smallint, @CoWyjeto int, @CoWlozono int, @Ile decimal(19,3), @CzyKorygowana tinyint as
insert into LinijkiDokumentowSprzedazyModyfikatory values(@DokumentuID, @PozycjiID, @CoWyjeto, @CoWlozono, @Ile, @CzyKorygowana)
GO
create procedure dbo.ILinijkiDokumentowSprzedazyZestawy @DokumentuID bigint, @Pozycja smallint, @TowaruZestawuID int, @IloscZestawu decimal(19,3), @CenaZestawu decimal(19,2), @KosztZestawu decimal(19,2) as
insert into LinijkiDokumentowSprzedazyZestawy values(@DokumentuID, @Pozycja, @TowaruZestawuID, @IloscZestawu, @CenaZestawu, @KosztZestawu)
GO
create procedure dbo.ILinijkiDokumentowSprzedazyZestawyPowiazania @DokumentuID bigint, @PozycjaLDS smallint, @CzyPozycjaKorygowana tinyint, @PozycjaLDSZestawy smallint, @Ilosc decimal(19,3) as
insert into LinijkiDokumentowSprzedazyZestawyPowiazania values(@DokumentuID, @PozycjaLDS, @CzyPozycjaKorygowana, @PozycjaLDSZestawy, @Ilosc)
GO
create procedure dbo.ILinijkiDokumentowSprzedazyOpenFood @DokumentuID bigint, @Pozycja smallint, @Nazwa varchar(3), @Skladnik int, @Ilosc decimal(19,3), @CzyKorygowana tinyint as
insert into LinijkiDokumentowSprzedazyOpenFood values(@DokumentuID, @Pozycja, @Nazwa, @Skladnik, @Ilosc, @CzyKorygowana)
GO
create procedure dbo.INaglowkiDokumentowSprzedazyInfo @DokumentuID bigint, @PracownikaID int, @IloscStornPoZamowieniu smallint, @WartoscStornPoZamowieniu decimal(19,2), @IloscZwrotow smallint, @WartoscZwrotow decimal(19,2), @IloscNarzutow smallint, @WartoscNarzutow decimal(19,2), @IloscRabatow smallint, @WartoscRabatow decimal(19,2), @NumerKlucza int, @IloscNapiwkow smallint, @WartoscNapiwkow decimal(19,2), @IloscStornPrzedZamowieniem smallint, @WartoscStornPrzedZamowieniem decimal(19,2) as
insert into NaglowkiDokumentowSprzedazyInfo values(@DokumentuID, @PracownikaID, @IloscStornPoZamowieniu, @WartoscStornPoZamowieniu, @IloscZwrotow, @WartoscZwrotow, @IloscNarzutow, @WartoscNarzutow, @IloscRabatow, @WartoscRabatow, @NumerKlucza, @IloscNapiwkow, @WartoscNapiwkow, @IloscStornPrzedZamowieniem, @WartoscStornPrzedZamowieniem)
GO
create procedure dbo.INaglowkiDokumentowSprzedazyObroty @DokumentuID bigint, @PracownikaID int, @stanowisko tinyint, @FormyPlatnosciID tinyint, @Obrot decimal(19,2), @IloscRachunkow smallint, @WalutyID tinyint, @Kurs decimal(19,6), @CzyObrotSprzedazy tinyint as
insert into NaglowkiDokumentowSprzedazyObroty values(@DokumentuID, @PracownikaID, @stanowisko, @FormyPlatnosciID, @Obrot, @IloscRachunkow, @WalutyID, @Kurs, @CzyObrotSprzedazy)
GO
create procedure dbo.INaglowkiDokumentowSprzedazyProwizje @DokumentuID bigint, @PracownikaID int, @Stanowisko tinyint, @Obrot1 decimal(19,2), @Obrot2 decimal(19,2), @Obrot3 decimal(19,2), @Obrot4 decimal(19,2), @Obrot5 decimal(19,2), @Obrot6 decimal(19,2), @Obrot7 decimal(19,2), @Obrot8 decimal(19,2), @Obrot9 decimal(19,2), @Punkty decimal(19,4), @CzyPracowal bit, @Obrot1N decimal(19,2), @Obrot2N decimal(19,2), @Obrot3N decimal(19,2), @Obrot4N decimal(19,2), @Obrot5N decimal(19,2), @Obrot6N decimal(19,2), @Obrot7N decimal(19,2), @Obrot8N decimal(19,2), @Obrot9N decimal(19,2) as
insert into NaglowkiDokumentowSprzedazyProwizje values(@DokumentuID, @PracownikaID, @Stanowisko, @Obrot1, @Obrot2, @Obrot3, @Obrot4, @Obrot5, @Obrot6, @Obrot7, @Obrot8, @Obrot9, @Punkty, @CzyPracowal, @Obrot1N, @Obrot2N, @Obrot3N, @Obrot4N, @Obrot5N, @Obrot6N, @Obrot7N, @Obrot8N, @Obrot9N)
GO
create procedure dbo.INierozchodowane @DokumentuID bigint, @PLU int, @Ilosc decimal(19,3) as
insert into NieRozchodowane values(@DokumentuID, @PLU, @Ilosc)
GO
create procedure dbo.INaglowkiSpisowZNatury @IDDokumentu bigint, @Opis varchar(500), @OdNumeruTowaru int, @DoNumeruTowaru int, @CzyRozliczono bit, @DataSpisuC char(10), @PracownikaID int, @DokumentuMagazynowegoID bigint, @MagazynuID smallint, @CzyWyslanoDoCentrali tinyint, @DataWysylkiC char(10), @DataRozliczeniaC char(10), @DataZalozeniaArkuszyC char(10), @PorzadekWydruku tinyint, @ZawartoscArkuszy tinyint, @DokumentuRWID bigint as
insert into NaglowkiSpisowZNatury values(@IDDokumentu, @Opis, @OdNumeruTowaru, @DoNumeruTowaru, @CzyRozliczono, nullif(@DataSpisuC,''), @PracownikaID, @DokumentuMagazynowegoID, @MagazynuID, @CzyWyslanoDoCentrali, nullif(@DataWysylkiC,''), nullif(@DataRozliczeniaC,''), nullif(@DataZalozeniaArkuszyC,''), @PorzadekWydruku, @ZawartoscArkuszy, @DokumentuRWID)
GO
create procedure dbo.ILinijkiSpisowZNatury @DokumentuID bigint, @TowaruID int, @Ilosc decimal(19,6), @Stan decimal(19,6), @Zawartosc decimal(19,6), @cDataModyfikacji char(10), @WartoscStanuPrzedSpisem decimal(19,2), @JM char(3), @JM_zaw char(3), @Pozycja smallint, @WartoscStanuPoSpisie decimal(19,2), @IloscUsunietychNierozchodowanych decimal(19,6) as
insert into LinijkiSpisowZNatury values(@DokumentuID, @TowaruID, @Ilosc, @Stan, @Zawartosc, nullif(@cDataModyfikacji,''), @WartoscStanuPrzedSpisem, @JM, @JM_zaw, @Pozycja, @WartoscStanuPoSpisie, @IloscUsunietychNierozchodowanych)
GO
create procedure dbo.IFakturyDoWz @IDFaktury bigint, @KontrahentaID char(6), @cDataWystawienia char(16), @cDataWplywu char(16), @cDataRozliczenia char(16), @Opis varchar(50), @NumerFaktury varchar(50), @NumerKorekty varchar(50), @cDataKorekty  char(16), @cDataWplywuKorekty char(16), @NumerEwidencyjny int as
insert into FakturyDoWZ values(@IDFaktury, @KontrahentaID, nullif(@cDataWystawienia,''), nullif(@cDataWplywu,''), nullif(@cDataRozliczenia,''), @Opis, @NumerFaktury, @NumerKorekty, nullif(@cDataKorekty ,''), nullif(@cDataWplywuKorekty,''), @NumerEwidencyjny)
GO
create procedure dbo.IFakturyDoWzLinijki @FakturyID bigint, @StawkiVatID tinyint, @Kwota decimal(19,2), @VAT decimal(19,2), @Brutto decimal(19,2) as
insert into FakturyDoWzLinijki values(@FakturyID, @StawkiVatID, @Kwota, @VAT, @Brutto)
GO
create procedure dbo.IFakturyDoWzPowiazania @FakturyID bigint, @DokumentuID bigint as
insert into FakturyDoWzPowiazania values(@FakturyID, @DokumentuID)
GO
create procedure dbo.IDokumentyKasowoBankowe @IDDokumentu bigint, @cDataDokumentu char(16), @NumerDokumentu int, @Kwota decimal(19,4), @FormyPlatnosciID tinyint, @opis varchar(250), @PracownikaID int, @WalutyID tinyint, @RodzajDokumentu char(5), @KartaBezgotowkowa int, @KartaKlienta int, @NumerWyciaguBankowego varchar(50), @KasaBank bit, @KontrahentaID char(6), @CzlowiekaID int, @KasyID smallint, @RodzajuOperacjiID smallint, @Rok smallint, @CzyZaliczkaNaImpreze bit, @cDataImprezy char(16), @KasaImprezy smallint as
insert into DokumentyKasowoBankowe values(@IDDokumentu, nullif(@cDataDokumentu,''), @NumerDokumentu, @Kwota, @FormyPlatnosciID, @opis, @PracownikaID, @WalutyID, @RodzajDokumentu, @KartaBezgotowkowa, @KartaKlienta, @NumerWyciaguBankowego, @KasaBank, @KontrahentaID, @CzlowiekaID, @KasyID, @RodzajuOperacjiID, @Rok, @CzyZaliczkaNaImpreze, nullif(@cDataImprezy,''), @KasaImprezy)
GO
create procedure dbo.IPowiazaniaKasaDostawy @DokumentuKasowegoID bigint, @DokumentumagazynowegoID bigint, @Kwota decimal(19,4) as
insert into PowiazanieKasaDostawy values(@DokumentuKasowegoID, @DokumentumagazynowegoID, @Kwota)
GO
create procedure dbo.IPowiazaniaKasaSprzedaz @DokumentuKasowegoID bigint, @DokumentuSprzedazyID bigint, @Kwota decimal(19,4) as
insert into PowiazanieKasaSprzedaz values(@DokumentuKasowegoID, @DokumentuSprzedazyID, @Kwota)
GO
create procedure dbo.IWynikKasa @cDataZapisu char(16), @Kasa smallint, @KasaBon smallint, @Typop char(1), @Kwota decimal(19,2), @Opis varchar(50), @Kto smallint, @Ktost smallint, @KtoAuto smallint, @Storno bit, @PLU int, @Ilosc decimal(19,3), @Cena decimal(19,2), @Cena1 decimal(19,2), @ctermin char(16), @fp1 tinyint, @fp2 tinyint, @pl1 decimal(19,2), @pl2 decimal(19,2), @Stanow tinyint, @Zamow bit, @Pokoj char(10), @cDataCzas char(16), @Kontrol int, @VAT tinyint, @Karta_kl varchar(20), @Klient varchar(17), @Wynos bit, @Typrach tinyint, @Kodkl char(6), @Pobrany tinyint, @Rekord bigint, @zestaw int, @IlZestaw decimal(19,3), @ceZestaw decimal(19,2), @CzyPierwszy bit as
insert into WynikKasa values(nullif(@cDataZapisu,''), @Kasa, @KasaBon, @Typop, @Kwota, @Opis, @Kto, @Ktost, @KtoAuto, @Storno, @PLU, @Ilosc, @Cena, @Cena1, nullif(@ctermin,''), @fp1, @fp2, @pl1, @pl2, @Stanow, @Zamow, @Pokoj, nullif(@cDataCzas,''), @Kontrol, @VAT, @Karta_kl, @Klient, @Wynos, @Typrach, @Kodkl, @Pobrany, @Rekord, @zestaw, @IlZestaw, @ceZestaw, @CzyPierwszy)
GO
create procedure dbo.IopenFood @Co1 int, @Czym1 int, @Ilo1 decimal(19,3), @Co2 int, @Czym2 int, @Ilo2 decimal(19,3), @Co3 int, @Czym3 int, @Ilo3 decimal(19,3), @co4 int, @Czym4 int, @Ilo4 decimal(19,3), @Co5 int, @Czym5 int, @ILo5 decimal(19,3), @Co6 int, @Czym6 int, @Ilo6 decimal(19,3), @Nazwa varchar(50), @Rekord bigint as
insert into OpenFood values(@Co1, @Czym1, @Ilo1, @Co2, @Czym2, @Ilo2, @Co3, @Czym3, @Ilo3, @co4, @Czym4, @Ilo4, @Co5, @Czym5, @ILo5, @Co6, @Czym6, @Ilo6, @Nazwa, @Rekord)
GO
create procedure dbo.INaglowkiDokumentowSprzedazy @IDDokumentu bigint, @KasyID smallint, @TypDokumentu char(5), @NumerDokumentu int, @cDataDokumentu char(16), @Kontrahent char(6), @FormaPlatnosci tinyint, @opis varchar(250), @CzyRozchodowywac bit, @cTerminPlatnosci char(16), @ZmianaZalogi tinyint, @WalutyID tinyint, @Panstwo tinyint, @CzySprzedazWedlugNetto bit, @cDataModyfikacji char(16), @NumerDuplikatu tinyint, @CzyDrukowany bit, @cDataSprzedazy char(16), @CzyOdczytZKasECR bit, @KorektaDoDokumentuID bigint, @IloscOsobNa1Posilek decimal(19,3), @IloscOsobNa2Posilek decimal(19,3), @IloscOsobNa3Posilek decimal(19,3), @IloscOsobNa4Posilek decimal(19,3), @IloscOsobNa5Posilek decimal(19,3), @IloscOsobNa6Posilek decimal(19,3), @DietyID char(6), @CzyFakturaWewnetrzna bit, @KursWalutySprzedazy decimal(19,6), @Rok smallint, @CzyFakturaZaliczkowa bit, @ZaliczkaDoDokumentu bigint, @CzyFakturaVatMarza bit, @StawkaZywieniowa decimal(19,2), @DoRozrach bit, @PrzyczynyRozchoduID tinyint, @WartoscDS decimal(19,4), @CzyDokumentProforma bit, @NumerPelny char(50), @RodzajWydrukuDokumentu tinyint as
insert into NaglowkiDokumentowSprzedazy values(@IDDokumentu, @KasyID, @TypDokumentu, @NumerDokumentu, nullif(@cDataDokumentu,''), @Kontrahent, @FormaPlatnosci, @opis, @CzyRozchodowywac, nullif(@cTerminPlatnosci,''), @ZmianaZalogi, @WalutyID, @Panstwo, @CzySprzedazWedlugNetto, nullif(@cDataModyfikacji,''), @NumerDuplikatu, @CzyDrukowany, nullif(@cDataSprzedazy,''), @CzyOdczytZKasECR, @KorektaDoDokumentuID, @IloscOsobNa1Posilek, @IloscOsobNa2Posilek, @IloscOsobNa3Posilek, @IloscOsobNa4Posilek, @IloscOsobNa5Posilek, @IloscOsobNa6Posilek, @DietyID, @CzyFakturaWewnetrzna, @KursWalutySprzedazy, @Rok, @CzyFakturaZaliczkowa, @ZaliczkaDoDokumentu, @CzyFakturaVatMarza, @StawkaZywieniowa, @DoRozrach, @PrzyczynyRozchoduID, @WartoscDS, @CzyDokumentProforma, @NumerPelny, @RodzajWydrukuDokumentu)
GO
create procedure dbo.IStany @IDPartii bigint, @Plu int, @Stan decimal(19,3), @Zawartosc decimal(19,3), @Jm char(3), @Jm_zaw char(3), @Wprowadzonoc char(16), @StanPoczatkowy decimal(19,3), @DataWaznoscic char(16), @MagazynuID smallint, @Cena decimal(19,6), @StawkaVAT tinyint, @ZakupBrutto bit, @CenaBrutto decimal(19,2), @PartiaPoczatkowa bigint as
insert into Stany values(@IDPartii, @Plu, @Stan, @Zawartosc, @Jm, @Jm_zaw, nullif(@Wprowadzonoc,''), @StanPoczatkowy, nullif(@DataWaznoscic,''), @MagazynuID, @Cena, @StawkaVAT, @ZakupBrutto, @CenaBrutto, @PartiaPoczatkowa)
GO
create procedure dbo.IPOzycje @DokumentuID bigint, @Pozycja smallint, @PLu int, @Ilosc decimal(19,6), @Cena decimal(19,6), @StawkaVAT tinyint, @Jm char(3), @Jm_zaw char(3), @Zawartosc decimal(19,3), @PartiiID bigint, @Zdjety bit, @ZalozeniePartii bit, @Modyfikowany bit, @Automat bit, @cDataWaznosci char(10), @ZWyjasnienia bit, @ProcentPoprzedniej decimal(19,5), @Koszt decimal(19,4), @CenaWWalucie decimal(19,5), @WalutaZakupu char(3), @CenaBrutto decimal(19,2), @ZakupBrutto bit, @Partii2ID bigint, @KrajPochodzenia tinyint as
insert into Pozycje values(@DokumentuID, @Pozycja, @PLu, @Ilosc, @Cena, @StawkaVAT, @Jm, @Jm_zaw, @Zawartosc, @PartiiID, @Zdjety, @ZalozeniePartii, @Modyfikowany, @Automat, nullif(@cDataWaznosci,''), @ZWyjasnienia, @ProcentPoprzedniej, @Koszt, @CenaWWalucie, @WalutaZakupu, @CenaBrutto, @ZakupBrutto, @Partii2ID, @KrajPochodzenia)
GO
create procedure dbo.ITran @IDDokumentu bigint, @Nr_mag smallint, @Dok char(5), @Nr_dok int, @Mag2 smallint, @Data_tranc char(16), @Skrot char(6), @Dok_dost char(25), @Forma tinyint, @KtoPlacil char(10), @Wartosc decimal(19,2), @Spisano bit, @Rozliczono bit, @Klient char(15), @Adres char(22), @Termin_plc char(16), @Fakroz char(25), @KorRoz char(25), @DokRoz int, @DataWplyc char(16), @Tystrat tinyint, @OkresUzg char(7), @Dorozrach bit, @Vat1 decimal(19,2), @Vat2 decimal(19,2), @Vat3 decimal(19,2), @Vat4 decimal(19,2), @Vat7 decimal(19,2), @Vat6 decimal(19,2), @Vat8 decimal(19,2), @Do_tran_sp char(31), @Modyfikowanyc char(16), @ZalozonyC char(16), @DokumentRozchodowy bigint, @Wyslano bit, @ZakupBrutto bit, @ZmianaObslugi tinyint, @DokumentuSprzedazyID bigint, @KrajWysylki tinyint, @WarunkiDostawy char(3), @RodzajTransakcji tinyint, @RodzajTransportu tinyint as
insert into Tran values(@IDDokumentu, @Nr_mag, @Dok, @Nr_dok, @Mag2, nullif(@Data_tranc,''), @Skrot, @Dok_dost, @Forma, @KtoPlacil, @Wartosc, @Spisano, @Rozliczono, @Klient, @Adres, nullif(@Termin_plc,''), @Fakroz, @KorRoz, @DokRoz, nullif(@DataWplyc,''), @Tystrat, @OkresUzg, @Dorozrach, @Vat1, @Vat2, @Vat3, @Vat4, @Vat7, @Vat6, @Vat8, @Do_tran_sp, nullif(@Modyfikowanyc,''), nullif(@ZalozonyC,''), @DokumentRozchodowy, @Wyslano, @ZakupBrutto, @ZmianaObslugi, @DokumentuSprzedazyID, @KrajWysylki, @WarunkiDostawy, @RodzajTransakcji, @RodzajTransportu)
GO
create procedure dbo.IFakturyZaliczki @IDZlecenia bigint, @DokumentuID bigint, @PlanowaniaID bigint, @CzyRozliczona bit as
insert into FakturyZaliczki values(@IDZlecenia, @DokumentuID, @PlanowaniaID, @CzyRozliczona)
GO
create procedure dbo.IPlanowanieWykonanieMenu @LokaluID smallint, @cData char(16), @PrzyczynaRozchodu tinyint, @TowaruID int, @WielKoscPorcjiProcent decimal(9,5), @Planowanie decimal(9,3), @KosztPlanowany decimal(9,2), @Weglowodan decimal(9,2), @Bialko decimal(9,2), @Tluszcze decimal(9,2), @Kalorie decimal(9,2), @Produkcja decimal(9,2), @KosztRzeczywisty decimal(9,2), @Sprzedaz decimal(9,3), @WartoscSprzedazy decimal(9,2), @PozostaloPoSprzedazy decimal(9,3), @Przerobiono decimal(9,3), @PrzerobionoNaTowar int, @PowstaloPrzerobionego decimal(9,3), @Ubytki decimal(9,3), @UbytkiWartosc decimal(9,2), @Straty decimal(9,3), @StratyWartosc decimal(9,2), @WystawionoAsygnateProdukcji bit, @RozliczonoPozycje bit, @Transferowano decimal(9,3), @PrzyjetoTransfery decimal(9,3) as
insert into PlanowanieWykonanieMenu values(@LokaluID, nullif(@cData,''), @PrzyczynaRozchodu, @TowaruID, @WielKoscPorcjiProcent, @Planowanie, @KosztPlanowany, @Weglowodan, @Bialko, @Tluszcze, @Kalorie, @Produkcja, @KosztRzeczywisty, @Sprzedaz, @WartoscSprzedazy, @PozostaloPoSprzedazy, @Przerobiono, @PrzerobionoNaTowar, @PowstaloPrzerobionego, @Ubytki, @UbytkiWartosc, @Straty, @StratyWartosc, @WystawionoAsygnateProdukcji, @RozliczonoPozycje, @Transferowano, @PrzyjetoTransfery)
GO
create procedure dbo.IPlanowanieWykonanieMenuTransfery @Magazynuid smallint, @cData char(16), @PrzyczynaRozchodu tinyint, @MagazynuDocelowegoID smallint, @Ilosc decimal(19,3) as
insert into PlanowanieWykonanieMenuTransfery values(@Magazynuid, nullif(@cData,''), @PrzyczynaRozchodu, @MagazynuDocelowegoID, @Ilosc)
GO
create procedure dbo.IDokumentyDoPlanowania @LokaluID smallint, @cData char(16), @TypDokumentu char(5), @IDDokumentu bigint, @Przyczyna tinyint as
insert into DokumentyDoPlanowania values(@LokaluID, nullif(@cData,''), @TypDokumentu, @IDDokumentu, @Przyczyna)
GO
