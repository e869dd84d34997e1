-- The example company's rows, run after the schema files.
INSERT INTO STOKDP VALUES (1, 'Merkez Depo'), (2, 'Ankara Depo');
INSERT INTO STSABIT VALUES ('ST001', 'Vida 4x40', 0, 'AD', 'KOLI', ''), ('ST002', 'Somun M4', 0, 'AD', '', ''),
  ('ST003', 'Pul 4 mm', 1, 'KG', '', '');
INSERT INTO STSABITEK VALUES ('ST001', NULL, NULL), ('ST002', NULL, NULL), ('ST003', NULL, NULL);
INSERT INTO CARIPLASIYER VALUES ('P01', 'Ahmet Demir');
INSERT INTO OZELKOD1 VALUES ('A', 'Bayi'), ('B', 'Perakende');
INSERT INTO CASABIT VALUES ('C001', 'Örnek Ticaret A.Ş.', '');
INSERT INTO CARIANA VALUES ('C001');
-- The stand-in's name encoding gives its text back, so the user name is kept as NOXIKS_ plus the name.
INSERT INTO KULLANP VALUES (1, 1, 'NOXIKS_demo', 'Deniz Yılmaz@C001', 'H', '2026-12-01 09:30');
INSERT INTO PRGENETPRM VALUES ('DEPOKULLAN', 'E');
